// The start: the shortest WPF host doing the host program's part. It builds the data-selection
// step through the factory, connects its pipes, shows its panel and widget with a Next button,
// runs it, and when the step ends writes what reached the output pipes to standard output.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using NovelGeneralFactoryNS;
using NovelProtocolInterface;

namespace TomoReconDataSelectorStart
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            NovelGeneralActivity.NovelGeneralActivity activity = (NovelGeneralActivity.NovelGeneralActivity)NovelGeneralFactory.Instance().CreateObject("TomoReconDataSelectorActivity");
            NovelActivityDataPipe[] outputs = { new NovelActivityDataPipe(), new NovelActivityDataPipe() };
            activity.Inputers.Add(new NovelActivityDataPipe());
            activity.Outputers.AddRange(outputs);
            activity.ActivityNotify = new NovelActivityNotify();
            activity.Init();

            Button next = new Button() { Content = "Next" };
            next.Click += (sender, e) => activity.Resume();
            StackPanel commands = new StackPanel();
            commands.Children.Add((UIElement)activity._ActivityPanel);
            commands.Children.Add(next);
            DockPanel root = new DockPanel();
            DockPanel.SetDock(commands, Dock.Left);
            root.Children.Add(commands);
            root.Children.Add((UIElement)activity._ActivityDisplayWidget);

            Window window = new Window() { Title = activity.ActivityDisplayName, Width = 900, Height = 500, Content = root };
            // 关闭窗口结束这一步
            window.Closed += (sender, e) => { activity.ActivityNotify.SetExitEvent(); activity.Resume(); };

            Thread thread = activity.Run();
            ThreadPool.QueueUserWorkItem(state => { thread.Join(); window.Dispatcher.BeginInvoke(new Action(window.Close)); });
            new Application().Run(window);
            thread.Join();
            foreach (NovelActivityDataPipe pipe in outputs)
            {
                foreach (INovelActivityDataSource dataSource in pipe.DataSources)
                    Console.WriteLine(dataSource.DataSourceName + ": " + (dataSource.DataBody ?? "null"));
            }
        }
    }
}

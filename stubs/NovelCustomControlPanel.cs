// A stand-in for the host program's SDK (NovelUILib): an activity's command panel, one button per
// CustomPanelCommand; a click hands the command to the activity's OnCustomPanelCommand.
using System.Windows.Controls;
using NovelProtocolInterface;

namespace NovelUILib
{
    public class NovelCustomControlPanel : UserControl
    {
        public NovelCustomControlPanel(NovelGeneralActivity.NovelGeneralActivity activity, CustomPanelCommand[] commands)
        {
            StackPanel panel = new StackPanel();
            foreach (CustomPanelCommand command in commands)
            {
                Button button = new Button();
                button.Content = command.DisplayText;
                button.Click += (sender, e) => activity.OnCustomPanelCommand(command.CommandID, command.Additional);
                panel.Children.Add(button);
            }
            Content = panel;
        }
    }
}

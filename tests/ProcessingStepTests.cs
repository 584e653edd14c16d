/*
 * Runs the activity's processing steps on their own thread and plays the host's part, calling
 * Resume as the Next button does, to check what reaches the two output pipes. connectPipes wires
 * one input and two outputs, as Program does.
 */
using System.Threading;
using NovelProtocolInterface;
using Xunit;

namespace TomoReconDataSelector.Tests
{
    public class ProcessingStepTests
    {
        private static NovelActivityDataPipe[] connectPipes(NovelGeneralActivity.NovelGeneralActivity activity)
        {
            NovelActivityDataPipe[] outputs = { new NovelActivityDataPipe(), new NovelActivityDataPipe() };
            activity.Inputers.Add(new NovelActivityDataPipe());
            activity.Outputers.AddRange(outputs);
            return outputs;
        }

        [Fact]
        public void StepWaitsForAnNMImageThenSendsItAndTheCTOn()
        {
            NovelGeneralActivity.NovelGeneralActivity activity = TestActivity.Create();
            NovelActivityDataPipe[] outputs = connectPipes(activity);
            Thread thread = activity.Run();

            // Resume sets an auto-reset event that keeps its signal until the step's Suspend takes
            // it, so a call made before the thread waits still counts. With no image open, the
            // step is expected to keep waiting.
            activity.Resume();
            Assert.False(thread.Join(300));
            Assert.Empty(outputs[0].DataSources);
            Assert.Empty(outputs[1].DataSources);

            TestActivity.Call(activity, "openSpectFile", DicomFileWriter.Write("step", "NM", "ORIGINAL\\PRIMARY\\RECON TOMO", "1.2.3.400"));
            activity.Resume();
            // With InstSpect set, the step ends. It sends the instance as SpectImage on the first
            // pipe and sends CTImages with a null body on the second, since no CT was opened.
            Assert.True(thread.Join(5000));
            INovelActivityDataSource spect = Assert.Single(outputs[0].DataSources);
            Assert.Equal("SpectImage", spect.DataSourceName);
            Assert.Same(TestActivity.Get(activity, "InstSpect"), spect.DataBody);
            INovelActivityDataSource ct = Assert.Single(outputs[1].DataSources);
            Assert.Equal("CTImages", ct.DataSourceName);
            Assert.Null(ct.DataBody);
        }

        [Fact]
        public void ExitEventEndsTheStepWithNothingSent()
        {
            NovelGeneralActivity.NovelGeneralActivity activity = TestActivity.Create();
            NovelActivityDataPipe[] outputs = connectPipes(activity);
            activity.ActivityNotify = new NovelActivityNotify();
            Thread thread = activity.Run();

            // The exit event is set before the Resume that wakes the step, so the step ends
            // without sending anything.
            activity.ActivityNotify.SetExitEvent();
            activity.Resume();
            Assert.True(thread.Join(5000));
            Assert.Empty(outputs[0].DataSources);
            Assert.Empty(outputs[1].DataSources);
        }
    }
}

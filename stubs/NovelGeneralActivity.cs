// A stand-in for the host program's SDK (NovelGeneralActivity): the base of a workflow step and
// the host's part in running it. The host connects the pipes, calls Init, places the panel and
// the display widget, then runs the steps on the activity's own thread.
using System.Collections.Generic;
using System.Threading;
using NovelProtocolInterface;

namespace NovelGeneralActivity
{
    public class ActivityProcessingStep
    {
        public ActivityProcessingStep(string strStepName)
        {
        }
    }

    public abstract class NovelGeneralActivity : INovelActivity
    {
        protected CustomPanelCommand[] _CustomPanelCommands = null;
        protected List<ActivityProcessingStep> _activityProcessingStep = new List<ActivityProcessingStep>();
        protected int _currentProcessingStepIndex = 0;
        private AutoResetEvent m_resumeEvent = new AutoResetEvent(false);

        public abstract string ActivityName { get; }
        public string ActivityDisplayName { get; set; }

        // 宿主读取 Panel 和 Widget 来放置
        public object _ActivityPanel { get; protected set; }
        public INovelActivityDisplayWidget _ActivityDisplayWidget { get; protected set; }

        // 宿主在 Init 之前连接的数据管道
        public List<object> Inputers { get; } = new List<object>();
        public List<object> Outputers { get; } = new List<object>();

        public NovelActivityNotify ActivityNotify { get; set; }

        public virtual int Init()
        {
            return 0;
        }

        protected abstract int DataProcessingStep();

        public virtual int OnCustomPanelCommand(string strCommandID, object value)
        {
            return 0;
        }

        /// <summary>
        /// Runs every processing step in order on a new thread of the activity's own.
        /// </summary>
        public Thread Run()
        {
            Thread thread = new Thread(runSteps);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        private void runSteps()
        {
            if (_ActivityDisplayWidget != null)
                _ActivityDisplayWidget.Show(true);
            for (int i = 0; i < _activityProcessingStep.Count; i++)
            {
                _currentProcessingStepIndex = i;
                DataProcessingStep();
            }
        }

        /// <summary>
        /// Blocks the activity's thread until the host calls Resume.
        /// </summary>
        protected void Suspend()
        {
            m_resumeEvent.WaitOne();
        }

        public void Resume()
        {
            m_resumeEvent.Set();
        }
    }
}

// A stand-in for the host program's SDK (NovelProtocolInterface): the activity, display widget,
// data source and data pipe types that pass data from one workflow step to the next.
using System.Collections.Generic;

namespace NovelProtocolInterface
{
    public interface INovelActivity
    {
    }

    public interface INovelActivityDisplayWidget
    {
        INovelActivity Activity { get; set; }
        void UpdatePanel(string updateContent = "");
        void Show(bool bShow);
    }

    public interface INovelActivityDataSource
    {
        string DataSourceName { get; }
        object DataBody { get; set; }
    }

    public interface INovelActivityDataPipesInterface
    {
        void DataFlow(INovelActivityDataSource dataSource);
    }

    public class NovelDataSourceType
    {
    }

    public class NovelActivityDataSource : INovelActivityDataSource
    {
        public NovelActivityDataSource(string strName, NovelDataSourceType dataSourceType)
        {
            DataSourceName = strName;
        }

        public string DataSourceName { get; private set; }
        public object DataBody { get; set; }
    }

    /// <summary>
    /// 活动之间的数据管道: keeps every data source that flows into it for the next step to read.
    /// </summary>
    public class NovelActivityDataPipe : INovelActivityDataPipesInterface
    {
        private List<INovelActivityDataSource> m_listDataSource = new List<INovelActivityDataSource>();

        public List<INovelActivityDataSource> DataSources
        {
            get { return m_listDataSource; }
        }

        public void DataFlow(INovelActivityDataSource dataSource)
        {
            m_listDataSource.Add(dataSource);
        }
    }

    /// <summary>
    /// Set by the host; CheckExitEvent tells a waiting step to stop once the host has set the
    /// exit event.
    /// </summary>
    public class NovelActivityNotify
    {
        private volatile bool m_bExit = false;

        public void SetExitEvent()
        {
            m_bExit = true;
        }

        public bool CheckExitEvent(INovelActivity activity)
        {
            return m_bExit;
        }
    }

    public class CustomPanelCommand
    {
        public string CommandID { get; set; }
        public string CommandType { get; set; }
        public string DisplayText { get; set; }
        public string IconFile { get; set; }
        public object Additional { get; set; }
    }
}

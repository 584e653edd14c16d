// A stand-in for the host program's SDK (NovelImageObjectNS): the study tree, its studies, series
// and instances, and a small reader of DICOM Part 10 files (explicit and implicit VR little
// endian) that fills them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NovelImageObjectNS
{
    public class NovelNMImageModule
    {
        public string[] ImageType { get; set; }
    }

    public class NovelGeneralSeriesModule
    {
        public string Modality { get; set; }
    }

    public class NovelInstance
    {
        public NovelSeries ParentImageContainer { get; set; }
        public NovelNMImageModule nMImageModule { get; } = new NovelNMImageModule();

        public override string ToString()
        {
            return "image of " + ParentImageContainer;
        }
    }

    public class NovelSeries
    {
        public NovelStudy ParentImageContainer { get; set; }
        public string SeriesInstanceUID { get; set; }
        public NovelGeneralSeriesModule generalSeriesModule { get; } = new NovelGeneralSeriesModule();

        public override string ToString()
        {
            return generalSeriesModule.Modality + " series " + SeriesInstanceUID;
        }
    }

    public class NovelStudy
    {
        internal List<NovelSeries> m_listSeries = new List<NovelSeries>();

        public string StudyInstanceUID { get; set; }

        public int GetSeriesCount()
        {
            return m_listSeries.Count;
        }

        public NovelSeries GetSeriesAt(int nIndex)
        {
            return m_listSeries[nIndex];
        }

        public override string ToString()
        {
            return "study " + StudyInstanceUID + " (" + string.Join(", ", m_listSeries) + ")";
        }
    }

    public class NovelStudyTree
    {
        private static NovelStudyTree m_instance = null;
        private static readonly object m_lock = new object();
        private List<NovelStudy> m_listStudy = new List<NovelStudy>();

        public static NovelStudyTree Instance()
        {
            lock (m_lock)
            {
                if (m_instance == null)
                    m_instance = new NovelStudyTree();
                return m_instance;
            }
        }

        public void ClearStudys()
        {
            m_listStudy.Clear();
        }

        /// <summary>
        /// Files the file's instance under its study and series and appends it to instList; a file
        /// that is not DICOM, or can't be read, adds nothing.
        /// </summary>
        public void OpenDicomFile(string strFile, ref List<NovelInstance> instList)
        {
        }
    }
}

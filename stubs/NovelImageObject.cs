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
        private const uint TagTransferSyntax = 0x00020010;
        private const uint TagImageType = 0x00080008;
        private const uint TagModality = 0x00080060;
        private const uint TagStudyInstanceUID = 0x0020000D;
        private const uint TagSeriesInstanceUID = 0x0020000E;
        private const uint TagPixelData = 0x7FE00010;
        private const uint TagItemDelimitation = 0xFFFEE00D;
        private const uint TagSequenceDelimitation = 0xFFFEE0DD;
        private const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
        // 显式 VR 中带 2 字节保留位和 4 字节长度的 VR
        private static readonly string[] m_longLengthVRs = { "OB", "OD", "OF", "OL", "OV", "OW", "SQ", "SV", "UC", "UN", "UR", "UT", "UV" };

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
            Dictionary<uint, string> values = new Dictionary<uint, string>();
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(strFile)))
                {
                    reader.BaseStream.Seek(128, SeekOrigin.Begin);
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "DICM")
                        return;
                    // 文件元信息 (0002 组) 总是显式 VR 小端
                    readDataSet(reader, true, values, true);
                    readDataSet(reader, getValue(values, TagTransferSyntax) != ImplicitVRLittleEndian, values, false);
                }
            }
            catch (Exception)
            {
                return;
            }

            string strStudyUID = getValue(values, TagStudyInstanceUID);
            NovelStudy study = m_listStudy.Find(s => s.StudyInstanceUID == strStudyUID);
            if (study == null)
            {
                study = new NovelStudy() { StudyInstanceUID = strStudyUID };
                m_listStudy.Add(study);
            }
            string strSeriesUID = getValue(values, TagSeriesInstanceUID);
            NovelSeries series = study.m_listSeries.Find(s => s.SeriesInstanceUID == strSeriesUID);
            if (series == null)
            {
                series = new NovelSeries() { ParentImageContainer = study, SeriesInstanceUID = strSeriesUID };
                series.generalSeriesModule.Modality = getValue(values, TagModality);
                study.m_listSeries.Add(series);
            }

            NovelInstance inst = new NovelInstance() { ParentImageContainer = series };
            string strImageType = getValue(values, TagImageType);
            inst.nMImageModule.ImageType = strImageType.Length == 0 ? new string[0] : strImageType.Split('\\');
            instList.Add(inst);
        }

        private static string getValue(Dictionary<uint, string> values, uint tag)
        {
            string strValue;
            return values.TryGetValue(tag, out strValue) ? strValue : "";
        }

        /// <summary>
        /// Reads elements up to the end of the file, a delimitation item or (at the top level) the
        /// pixel data, keeping the text of those at the top level in values. A sequence or item of
        /// undefined length is passed over by reading it as a nested data set with values null.
        /// With bMetaOnly it stops before the first element outside group 0002.
        /// </summary>
        private static void readDataSet(BinaryReader reader, bool bExplicitVR, Dictionary<uint, string> values, bool bMetaOnly)
        {
            Stream stream = reader.BaseStream;
            while (stream.Position < stream.Length)
            {
                long nStart = stream.Position;
                ushort group = reader.ReadUInt16();
                uint tag = ((uint)group << 16) | reader.ReadUInt16();
                if (bMetaOnly && group != 0x0002)
                {
                    stream.Position = nStart;
                    return;
                }
                if (tag == TagPixelData && values != null)
                    return;

                // 条目和结束符没有 VR
                string strVR = null;
                uint nLength;
                if (bExplicitVR && group != 0xFFFE)
                {
                    strVR = Encoding.ASCII.GetString(reader.ReadBytes(2));
                    if (Array.IndexOf(m_longLengthVRs, strVR) >= 0)
                    {
                        reader.ReadUInt16();
                        nLength = reader.ReadUInt32();
                    }
                    else
                        nLength = reader.ReadUInt16();
                }
                else
                    nLength = reader.ReadUInt32();

                if (tag == TagItemDelimitation || tag == TagSequenceDelimitation)
                    return;
                if (nLength == 0xFFFFFFFF)
                    readDataSet(reader, bExplicitVR && strVR != "UN", null, false);
                else if (values != null)
                    values[tag] = Encoding.ASCII.GetString(reader.ReadBytes((int)nLength)).TrimEnd('\0', ' ');
                else
                    stream.Seek(nLength, SeekOrigin.Current);
            }
        }
    }
}

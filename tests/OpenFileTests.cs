/*
 * Tests the activity's two file-opening methods, which only the file dialog reaches, by calling
 * them through reflection on files written by DicomFileWriter. They check which files each method
 * accepts. The SPECT opener is expected to take an NM image with RECON TOMO in its Image Type, or
 * any NM image once the display name marks MPH selection. The CT opener is expected to keep the
 * study of the CT files among those it is given.
 */
using System.IO;
using NovelImageObjectNS;
using Xunit;

namespace TomoReconDataSelector.Tests
{
    public class OpenFileTests
    {
        [Fact]
        public void OpenSpectTakesAnNMTomoImage()
        {
            object activity = TestActivity.Create();
            string strFile = DicomFileWriter.Write("spect", "NM", "ORIGINAL\\PRIMARY\\RECON TOMO\\EMISSION", "1.2.3.100");

            Assert.True(TestActivity.Call(activity, "openSpectFile", strFile));
            NovelInstance inst = (NovelInstance)TestActivity.Get(activity, "InstSpect");
            Assert.Equal("1.2.3.100", inst.ParentImageContainer.ParentImageContainer.StudyInstanceUID);
        }

        [Fact]
        public void OpenSpectRefusesNMWithoutTomoCTAndFilesThatAreNotDicom()
        {
            string strNotDicom = Path.Combine(System.AppContext.BaseDirectory, "notdicom.dcm");
            // 300 bytes reach past the 128-byte preamble, so the reader gets four marker bytes
            // that are not DICM, and the file is refused.
            File.WriteAllText(strNotDicom, new string('x', 300));
            string[] files =
            {
                DicomFileWriter.Write("nmstatic", "NM", "ORIGINAL\\PRIMARY\\STATIC\\EMISSION", "1.2.3.101"),
                DicomFileWriter.Write("nmnotype", "NM", null, "1.2.3.102"),
                DicomFileWriter.Write("cttomo", "CT", "ORIGINAL\\PRIMARY\\TOMO", "1.2.3.103"),
                strNotDicom,
            };
            foreach (string strFile in files)
            {
                // A fresh activity for each file, so an InstSpect set by an earlier file can't
                // hide a refusal.
                object activity = TestActivity.Create();
                Assert.False(TestActivity.Call(activity, "openSpectFile", strFile));
                Assert.Null(TestActivity.Get(activity, "InstSpect"));
            }
        }

        [Fact]
        public void OpenSpectInMPHSelectionTakesAnyNMImage()
        {
            NovelGeneralActivity.NovelGeneralActivity activity = TestActivity.Create();
            activity.ActivityDisplayName = "MPH数据选择";

            Assert.True(TestActivity.Call(activity, "openSpectFile", DicomFileWriter.Write("mph", "NM", "ORIGINAL\\PRIMARY\\STATIC", "1.2.3.104")));
            Assert.False(TestActivity.Call(TestActivity.Create(), "openSpectFile", DicomFileWriter.Write("mphct", "CT", "ORIGINAL\\PRIMARY", "1.2.3.105")));
        }

        [Fact]
        public void OpenCTKeepsTheCTStudyOfSeveralFiles()
        {
            object activity = TestActivity.Create();
            string[] files =
            {
                DicomFileWriter.Write("ctnm", "NM", "ORIGINAL\\PRIMARY\\RECON TOMO", "1.2.3.200"),
                DicomFileWriter.Write("ct1", "CT", "ORIGINAL\\PRIMARY\\AXIAL", "1.2.3.201", true),
                DicomFileWriter.Write("ct2", "CT", "ORIGINAL\\PRIMARY\\AXIAL", "1.2.3.201", true),
            };

            Assert.True(TestActivity.Call(activity, "openCTFile", files));
            NovelStudy study = (NovelStudy)TestActivity.Get(activity, "StudyCT");
            Assert.Equal("1.2.3.201", study.StudyInstanceUID);
            Assert.Equal(1, study.GetSeriesCount());
            Assert.Equal("CT", study.GetSeriesAt(0).generalSeriesModule.Modality);
        }

        [Fact]
        public void OpenCTWithoutACTFileGivesFalse()
        {
            object activity = TestActivity.Create();
            string[] files = { DicomFileWriter.Write("onlynm", "NM", "ORIGINAL\\PRIMARY\\RECON TOMO", "1.2.3.300") };

            Assert.False(TestActivity.Call(activity, "openCTFile", files));
            Assert.Null(TestActivity.Get(activity, "StudyCT"));
        }
    }
}

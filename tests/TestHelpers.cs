/*
 * Helpers that build the activity through the shared factory, reach its non-public openers by
 * reflection, and write the small DICOM files the tests open. Each file goes to the test output
 * folder under its given name and replaces any earlier file of that name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using NovelGeneralFactoryNS;
using Xunit;

// 数据树是一个共享实例, 测试不能并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TomoReconDataSelector.Tests
{
    /// <summary>
    /// The activity as the factory builds it; openSpectFile and openCTFile are reached only through
    /// the WPF file dialog, so they are called by reflection.
    /// </summary>
    static class TestActivity
    {
        public static NovelGeneralActivity.NovelGeneralActivity Create()
        {
            return (NovelGeneralActivity.NovelGeneralActivity)NovelGeneralFactory.Instance().CreateObject("TomoReconDataSelectorActivity");
        }

        public static bool Call(object activity, string strMethod, object arg)
        {
            // Finds a private instance method by name and casts its result to bool, so the method
            // must take one argument and return bool. An unknown name leaves GetMethod null, and
            // the call then throws.
            return (bool)activity.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activity, new object[] { arg });
        }

        public static object Get(object activity, string strProperty)
        {
            // Reads a public property by name; an unknown name throws, as in Call.
            return activity.GetType().GetProperty(strProperty).GetValue(activity);
        }
    }

    /// <summary>
    /// Writes small DICOM Part 10 files: Image Type, Modality, a sequence of undefined length
    /// holding an item of undefined length, the study and series UIDs, then pixel data.
    /// </summary>
    static class DicomFileWriter
    {
        public static string Write(string strName, string strModality, string strImageType, string strStudyUID, bool bImplicitVR = false)
        {
            string strPath = Path.Combine(AppContext.BaseDirectory, strName + ".dcm");
            using (BinaryWriter writer = new BinaryWriter(File.Create(strPath)))
            {
                writer.Write(new byte[128]);
                writer.Write(Encoding.ASCII.GetBytes("DICM"));
                // The meta element is always written in explicit VR, as Part 10 requires. Its UID
                // tells the reader whether the rest of the file is implicit or explicit VR little
                // endian.
                element(writer, false, 0x0002, 0x0010, "UI", bImplicitVR ? "1.2.840.10008.1.2" : "1.2.840.10008.1.2.1");
                // A null strImageType leaves this element out, giving a file with no Image Type.
                if (strImageType != null)
                    element(writer, bImplicitVR, 0x0008, 0x0008, "CS", strImageType);
                element(writer, bImplicitVR, 0x0008, 0x0060, "CS", strModality);
                // The sequence and its item both have undefined length, so a reader must find the
                // item and sequence delimitations to get past them to the UIDs.
                header(writer, bImplicitVR, 0x0008, 0x1140, "SQ", 0xFFFFFFFF);
                header(writer, true, 0xFFFE, 0xE000, null, 0xFFFFFFFF);
                element(writer, bImplicitVR, 0x0008, 0x1150, "UI", "1.2.840.10008.5.1.4.1.1.20");
                header(writer, true, 0xFFFE, 0xE00D, null, 0);
                header(writer, true, 0xFFFE, 0xE0DD, null, 0);
                element(writer, bImplicitVR, 0x0020, 0x000D, "UI", strStudyUID);
                element(writer, bImplicitVR, 0x0020, 0x000E, "UI", strStudyUID + ".1");
                header(writer, bImplicitVR, 0x7FE0, 0x0010, "OW", 4);
                writer.Write(0);
            }
            return strPath;
        }

        private static void element(BinaryWriter writer, bool bImplicitVR, ushort group, ushort elem, string strVR, string strValue)
        {
            if (strValue.Length % 2 == 1)
                strValue += strVR == "UI" ? "\0" : " ";
            header(writer, bImplicitVR, group, elem, strVR, (uint)strValue.Length);
            writer.Write(Encoding.ASCII.GetBytes(strValue));
        }

        // strVR null: an item or delimitation, which has no VR
        private static void header(BinaryWriter writer, bool bImplicitVR, ushort group, ushort elem, string strVR, uint nLength)
        {
            writer.Write(group);
            writer.Write(elem);
            // Implicit VR elements and items get a 4-byte length after the tag. Explicit SQ and OW
            // add the VR, 2 reserved bytes and a 4-byte length. Other VRs get the VR and a 2-byte
            // length, so their values must stay under 65536 bytes.
            if (bImplicitVR || strVR == null)
                writer.Write(nLength);
            else if (strVR == "SQ" || strVR == "OW")
            {
                writer.Write(Encoding.ASCII.GetBytes(strVR));
                writer.Write((ushort)0);
                writer.Write(nLength);
            }
            else
            {
                writer.Write(Encoding.ASCII.GetBytes(strVR));
                writer.Write((ushort)nLength);
            }
        }
    }
}

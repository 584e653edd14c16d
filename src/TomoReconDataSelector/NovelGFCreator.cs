/*
 * Maps class-name strings to new activity objects and holds the string constants shared by the
 * activity and its display. CreateObject recognizes only the name listed in GFClassList and
 * returns null for anything else. The message constants select the branch taken in
 * DataSelector.UpdatePanel, and the command constants tie the panel buttons to
 * OnCustomPanelCommand.
 */
using NovelGeneralActivity;
using NovelGeneralCreatorNS;
using NovelUILib;
using NovelProtocolInterface;
using Microsoft.Win32;
using NovelImageObjectNS;


namespace TomoReconDataSelector
{
    public class NovelGFCreator:INovelGeneralCreator
    {
        string[] SupportClassNames = new string[]
        {
            "TomoReconDataSelectorActivity", 
        };

        #region "INovelGeneralCreator成员"

        public string[] GFClassList
        {
            get { return SupportClassNames; }
            // Assignments are ignored; the supported list is fixed.
            set { }
        }

        public object CreateObject(string strClassName)
        {
            object gfObject = null;
            // Matching is exact and case-sensitive: "TomoReconDataSelectorActivity" yields a new
            // activity, while any other name, a differently cased one or null falls to default and
            // yields null.
            switch (strClassName)
            {
                case "TomoReconDataSelectorActivity":
                    gfObject = new TomoReconDataSelectorActivity();
                    break;
                default:
                    break;
            }
            return gfObject;
        }

        #endregion
    }

    /// <summary>
    /// 断层重建数据选择活动定义
    /// </summary>
    public class DataSelectorActivityDefine
    {
        /// <summary>
        /// 流程名称定义：打开图像
        /// </summary>
        #region "流程名称定义"
        public const string StepName1 = "Step_OpenImage";
        #endregion

        /// <summary>
        /// 活动自定义消息传递Message内容定义
        /// </summary>
        #region "消息传递Message内容定义"
        public const string UpdateCTImage = "Update_CTImage";
        public const string UpdateSPECTImage = "Update_SPECTImage";
        #endregion
    }
    /// <summary>
    /// 断层重建数据选择Command定义
    /// </summary>
    public class DataSelectorCommandDefine
    {
        #region "自定义Command定义"
        public const string Command_OpenSpectFile = "OpenSpect";
        public const string Command_OpenCTFile = "OpenCT";
        #endregion
    }
}

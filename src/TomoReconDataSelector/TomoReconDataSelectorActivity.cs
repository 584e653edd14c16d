/*
 * Runs a data-selection activity that lets the user pick one SPECT tomographic file and a set of
 * CT files, loads them through the shared study tree and passes them downstream. Two panel buttons
 * carry command IDs handled in OnCustomPanelCommand, which opens a file dialog and calls
 * openSpectFile or openCTFile. Those methods store the accepted instance or study and ask the
 * display widget to refresh. Init builds the control panel and the DataSelector display once base
 * initialization succeeds. DataProcessingStep waits in its first step until a SPECT instance
 * exists, then sends it and the CT study, which may be null, to the two output pipes.
 */
using NovelGeneralActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using NovelUILib;
using NovelGeneralFactoryNS;
using NovelImageInterface;
using NovelProtocolInterface;
using System.Windows;

using NovelImageObjectNS;

namespace TomoReconDataSelector
{
    /// <summary>
    /// The selection state is the two fields below; only the open methods fill them, and
    /// DataSelector and DataProcessingStep read them.
    /// </summary>
    class TomoReconDataSelectorActivity:NovelGeneralActivity.NovelGeneralActivity
    {
        public override string ActivityName { get { return "TomoReconDataSelectorActivity"; } }

        //从文件中选择的目标数据
        private NovelInstance m_instSpect = null;
        /// <summary>
        /// The setter ignores its value; only openSpectFile assigns m_instSpect.
        /// </summary>
        public NovelInstance InstSpect
        {
            set { }
            get { return m_instSpect; }
        }
        private NovelStudy m_studyCT = null;
        /// <summary>
        /// The setter ignores its value; only openCTFile assigns m_studyCT.
        /// </summary>
        public NovelStudy StudyCT
        {
            set { }
            get { return m_studyCT; }
        }

        #region "构造函数"
        public TomoReconDataSelectorActivity() : base()
        {
            #region "创建自定义Panel列表"
            // Each command ID here must match a case in OnCustomPanelCommand, otherwise the button
            // press falls to the default branch and does nothing.
            this._CustomPanelCommands = new CustomPanelCommand[]
{
                new CustomPanelCommand(){CommandID = DataSelectorCommandDefine.Command_OpenSpectFile, CommandType = "GridButton", DisplayText = "OpenSpect", IconFile = "", Additional = null},
                new CustomPanelCommand(){CommandID = DataSelectorCommandDefine.Command_OpenCTFile, CommandType = "GridButton", DisplayText = "OpenCT", IconFile = "", Additional = null},
            };
            #endregion

            base.ActivityDisplayName = "断层重建数据选择";
            // A single step is registered; DataProcessingStep handles index 0 and ignores any
            // other index.
            this._activityProcessingStep.Add(new ActivityProcessingStep(DataSelectorActivityDefine.StepName1));
        }

        #endregion
        public override int Init()
        {
            // Widgets are built only when base initialization returns 0; any other code is
            // returned unchanged, with no panel or display created.
            int nRet = base.Init();
            if (nRet == 0)
            {
                #region "创建Widget和创建数据流"
                //创建活动Panel
                _ActivityPanel = new NovelCustomControlPanel(this, this._CustomPanelCommands);

                //创建活动显示
                INovelActivityDisplayWidget displayWidget = new DataSelector();
                // The display needs this back-reference before UpdatePanel runs, since it reads
                // InstSpect and StudyCT through Activity.
                displayWidget.Activity = this;
                _ActivityDisplayWidget = displayWidget;

                //模拟在当前上下文获取上一步活动 的 数据串
                NovelDataSourceType dstype = new NovelDataSourceType();
                // Pushes a data source named Test with a default type into the first input pipe;
                // Inputers must hold at least one pipe or the index throws.
                INovelActivityDataSource dataSource = new NovelActivityDataSource("Test", dstype);
                ((INovelActivityDataPipesInterface)Inputers[0]).DataFlow(dataSource);
                #endregion
            }
            return nRet;
        }

        protected override int DataProcessingStep()
        {
            switch (_currentProcessingStepIndex)
            {
                case 0:
                    // Waits until a SPECT file has been accepted; CT is optional and may be sent
                    // as null.
                    while (true)
                    {
                        if (m_instSpect != null)
                        {
                            // Outputers must hold two pipes: 0 receives the SPECT image and 1 the
                            // CT study.
                            NovelActivityDataSource spectDataSource = new NovelActivityDataSource("SpectImage", new NovelDataSourceType());
                            spectDataSource.DataBody = m_instSpect;
                            NovelActivityDataSource ctDataSource = new NovelActivityDataSource("CTImages", new NovelDataSourceType());
                            ctDataSource.DataBody = m_studyCT;

                            ((INovelActivityDataPipesInterface)Outputers[0]).DataFlow(spectDataSource);
                            ((INovelActivityDataPipesInterface)Outputers[1]).DataFlow(ctDataSource);
                            break;
                        }
                        // After Suspend returns, the loop re-checks m_instSpect and leaves early
                        // only when the activity notifier reports an exit request.
                        Suspend();
                        if (ActivityNotify != null && ActivityNotify.CheckExitEvent(this))
                            break;
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        public override int OnCustomPanelCommand(string strCommandID, object value)
        {
            switch (strCommandID)
            {
                case DataSelectorCommandDefine.Command_OpenCTFile:
                    {
                        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                        // Multiple selection lets a CT series spread over many files be loaded in
                        // one pick.
                        dlg.Multiselect = true;
                        
                        // Show open file dialog box
                        Nullable<bool> result = dlg.ShowDialog();
                        // Process open file dialog box results
                        if (result == true)
                        {
                            // ShowDialog returns a nullable bool, and only true means the user
                            // confirmed a choice; cancelling or closing the dialog gives false.
                            openCTFile(dlg.FileNames);
                        }

                        break;
                    }
                case DataSelectorCommandDefine.Command_OpenSpectFile:
                    {
                        Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                        dlg.Multiselect = false;
                        
                        // Show open file dialog box
                        Nullable<bool> result = dlg.ShowDialog();
                        // Process open file dialog box results
                        if (result == true)
                        {
                            openSpectFile(dlg.FileName);
                        }
                        break;
                    }
                default:
                    break;
            }
            return 0;
        }

        private bool openCTFile(string[] strFiles)
        {
            //初始化数据树结构
            NovelImageObjectNS.NovelStudyTree.Instance().ClearStudys();
            
            // Because the tree is cleared first, only files from this pick are searched; instList
            // gathers the instances from every chosen file.
            List<NovelInstance> instList = new List<NovelInstance>();
            foreach (string strFile in strFiles)
            {
                NovelStudyTree.Instance().OpenDicomFile(strFile, ref instList);
            }

            // The first instance whose grandparent container is a study with a CT first series
            // wins, e.g. picking an NM file and a CT file selects the CT file's study; if none
            // match, m_studyCT keeps its earlier value.
            foreach (NovelInstance inst in instList)
            {
                NovelStudy study = inst.ParentImageContainer.ParentImageContainer as NovelStudy;
                if (study != null && study.GetSeriesCount() > 0)
                {
                    string strModality = study.GetSeriesAt(0).generalSeriesModule.Modality;
                    if ("CT" == strModality)
                    {
                        this.m_studyCT = study;
                        break;
                    }
                }
            }

            // The panel is refreshed only when a CT study is held, and the return value tells
            // whether one is, possibly from an earlier pick.
            if (_ActivityDisplayWidget != null && this.m_studyCT != null)
            {
                _ActivityDisplayWidget.UpdatePanel(DataSelectorActivityDefine.UpdateCTImage);
            }
            return (this.m_studyCT != null);
        }

        private bool openSpectFile(string strFile)
        {
            //初始化数据树结构
            NovelImageObjectNS.NovelStudyTree.Instance().ClearStudys();

            List<NovelInstance> instList = new List<NovelInstance>();
            // Only the first loaded instance is considered.
            NovelStudyTree.Instance().OpenDicomFile(strFile, ref instList);
            if (instList.Count > 0)
            {
                NovelInstance inst = instList[0];
                NovelStudy study = inst.ParentImageContainer.ParentImageContainer as NovelStudy;
                bool bNMImage = false;
                bool bReconImage = false;
                string[] strImageType = inst.nMImageModule.ImageType;
                // Any ImageType value containing TOMO, e.g. RECON TOMO, marks the instance as a
                // reconstructed image.
                foreach (string strType in strImageType)
                {
                    if (strType.Contains("TOMO"))
                    {
                        bReconImage = true;
                        break;
                    }
                }
                // With this display name the image is accepted without the TOMO check.
                if (this.ActivityDisplayName == "MPH数据选择")
                    bReconImage = true;

                if (study != null && study.GetSeriesCount() > 0)
                {
                    string strModality = study.GetSeriesAt(0).generalSeriesModule.Modality;
                    if ("NM" == strModality)
                    {
                        bNMImage = true;
                    }
                }

                // Both tests must pass, e.g. an NM file whose ImageType lacks TOMO is rejected and
                // m_instSpect keeps its earlier value.
                if(bNMImage && bReconImage)
                    this.m_instSpect = inst;
                
            }
            // The return reports whether a SPECT instance is held, which may be one kept from an
            // earlier pick.
            if (_ActivityDisplayWidget != null && this.m_instSpect != null)
            {
                _ActivityDisplayWidget.UpdatePanel(DataSelectorActivityDefine.UpdateSPECTImage);
            }
            return (this.m_instSpect != null);
        }
    }
}

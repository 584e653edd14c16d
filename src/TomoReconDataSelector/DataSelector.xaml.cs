/*
 * Hosts two image views, one for a SPECT instance and one for a CT study, each built from a
 * factory-created drawing window and controller pair placed in its panel. The owning activity is
 * assigned through Activity. UpdatePanel reads that activity's InstSpect or StudyCT according to a
 * message string, hands the object to the matching controller and redraws. Visibility changes
 * requested from other threads are posted to the dispatcher. Windows, controllers and panels are
 * paired by list index: 0 for SPECT, 1 for CT.
 */
using NovelProtocolInterface;
using System.Windows.Controls;
using System.Collections.Generic;
using NovelImageInterface;
using System.Windows;
using NovelGeneralFactoryNS;
using System.Threading;

namespace TomoReconDataSelector
{
    /// <summary>
    /// DataSelector.xaml 的交互逻辑
    /// </summary>
    public partial class DataSelector : UserControl, INovelActivityDisplayWidget
    {
        //定义画布控件列表
        private List<INovelGeneralDrawingWnd> m_listDrawWnd = new List<INovelGeneralDrawingWnd>();
        /// <summary>
        /// Parallel to m_listDrawWnd: the controller at each index is the one bound to the window
        /// at that index.
        /// </summary>
        private List<INovelGeneralDrawingController> m_listDrawingController = new List<INovelGeneralDrawingController>();
        /// <summary>
        /// Panels in fixed order, SPECT first and CT second; UpdatePanel and onSizeChanged rely on
        /// this order matching the window lists.
        /// </summary>
        private Panel[] m_panels = null;

        /// <summary>
        /// Set by the owning activity after construction; UpdatePanel casts it to
        /// TomoReconDataSelectorActivity and does nothing if the cast fails.
        /// </summary>
        public INovelActivity Activity
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }

        public DataSelector()
        {
            InitializeComponent();

            m_panels = new Panel[] { ImagePanelSpect, ImagePanelCT };
            for (int i = 0; i < m_panels.Length; i++)
            {

                // Window and controller are created by class name through the shared factory; if
                // either comes back null, that panel gets no view and nothing is added to either
                // list.
                INovelGeneralDrawingWnd drawingWnd = NovelGeneralFactory.Instance().CreateObject("NovelImageWindow") as INovelGeneralDrawingWnd;
                if (drawingWnd == null)
                {
                    continue;
                }
                INovelGeneralDrawingController drawingController = NovelGeneralFactory.Instance().CreateObject("NovelImageController") as INovelGeneralDrawingController;
                if (drawingController == null)
                {
                    continue;
                }

                m_listDrawWnd.Add(drawingWnd);
                m_listDrawingController.Add(drawingController);

                //绑定绘图对象控制器
                drawingWnd.SetDrawingController(drawingController,true);

                UserControl wnd = drawingWnd as UserControl;
                m_panels[i].Children.Add(wnd);

                // Before the first layout pass RenderSize is usually zero, so the real size is
                // applied later by onSizeChanged.
                drawingWnd.MoveDrawingWnd(0, 0, m_panels[i].RenderSize.Width, m_panels[i].RenderSize.Height);
            }
        }

        public void Show(bool bShow)
        {
            // Visibility may only be changed on the dispatcher thread; from any other thread the
            // change is queued with BeginInvoke, so the call returns before the control is
            // actually shown or hidden.
            if (Thread.CurrentThread != this.Dispatcher.Thread)
            {
                if (bShow)
                    this.Dispatcher.BeginInvoke(new ShowDelegate(() => { this.Visibility = Visibility.Visible; }));
                else
                    this.Dispatcher.BeginInvoke(new ShowDelegate(() => { this.Visibility = Visibility.Hidden; }));
            }
            else
            {
                // Hidden keeps the control's layout space, unlike Collapsed.
                if (bShow)
                    this.Visibility = Visibility.Visible;
                else
                    this.Visibility = Visibility.Hidden;
            }
        }
        private delegate void ShowDelegate();

        /// <summary>
        /// Called with one of the DataSelectorActivityDefine message strings; the default empty
        /// string, or any unknown string, matches no case and changes nothing.
        /// </summary>
        public void UpdatePanel(string updateContent = "")
        {
            switch (updateContent)
            {
                case DataSelectorActivityDefine.UpdateSPECTImage:
                    {
                        TomoReconDataSelectorActivity act = Activity as TomoReconDataSelectorActivity;
                        if (act != null)
                        {
                            // Index 0 holds the SPECT view, matching ImagePanelSpect's position in
                            // m_panels.
                            m_listDrawingController[0].SetDrawingObject(act.InstSpect);
                            m_listDrawWnd[0].InvalidateDrawingWnd();
                        }
                        break;
                    }
                case DataSelectorActivityDefine.UpdateCTImage:
                    {
                        TomoReconDataSelectorActivity act = Activity as TomoReconDataSelectorActivity;
                        if (act != null)
                        {
                            // Only the panel visibility is marshalled to the dispatcher; the CT
                            // panel is hidden when no CT study is held, e.g. a null StudyCT gives
                            // Hidden.
                            if (Thread.CurrentThread != this.Dispatcher.Thread)
                            {
                                if (act.StudyCT != null)
                                {
                                    this.Dispatcher.BeginInvoke(new ShowDelegate(() => { ImagePanelCT.Visibility = Visibility.Visible; }));
                                }
                                else
                                {
                                    this.Dispatcher.BeginInvoke(new ShowDelegate(() => { ImagePanelCT.Visibility = Visibility.Hidden; }));
                                }
                            }
                            else
                            {
                                if (act.StudyCT != null)
                                    ImagePanelCT.Visibility = Visibility.Visible;
                                else
                                    ImagePanelCT.Visibility = Visibility.Hidden;
                            }
             
                            // A null StudyCT is passed through to the controller as well.
                            m_listDrawingController[1].SetDrawingObject(act.StudyCT);
                            m_listDrawWnd[1].InvalidateDrawingWnd();
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        private void onLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void onSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each window is resized to fill the panel with the same index, using that panel's
            // current RenderSize.
            for(int i=0;i < m_listDrawWnd.Count;i++)
            {
                INovelGeneralDrawingWnd drawWnd = m_listDrawWnd[i];
                if (drawWnd != null)
                    drawWnd.MoveDrawingWnd(0, 0, m_panels[i].RenderSize.Width, m_panels[i].RenderSize.Height);
            }
        }

        /// <summary>
        /// Returns true unconditionally; no check on the selected data is made here.
        /// </summary>
        public bool isDataSrcsValid()
        {
            return true;

        }
    }
}

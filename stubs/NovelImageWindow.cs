// A stand-in for the host program's image window and controller: no renderer, the window shows
// one line naming the object that its controller holds. NovelImageCreator builds both for the
// factory, as the host's own creator does.
using System.Windows;
using System.Windows.Controls;
using NovelGeneralCreatorNS;

namespace NovelImageInterface
{
    public class NovelImageController : INovelGeneralDrawingController
    {
        public object DrawingObject { get; private set; }

        public void SetDrawingObject(object drawingObject)
        {
            DrawingObject = drawingObject;
        }
    }

    public class NovelImageWindow : UserControl, INovelGeneralDrawingWnd
    {
        private NovelImageController m_controller = null;
        private TextBlock m_textBlock = new TextBlock();

        public NovelImageWindow()
        {
            Content = m_textBlock;
        }

        public void SetDrawingController(INovelGeneralDrawingController controller, bool bBind)
        {
            m_controller = controller as NovelImageController;
        }

        public void MoveDrawingWnd(double x, double y, double width, double height)
        {
            Margin = new Thickness(x, y, 0, 0);
            Width = width;
            Height = height;
        }

        public void InvalidateDrawingWnd()
        {
            m_textBlock.Text = (m_controller == null || m_controller.DrawingObject == null) ? "" : m_controller.DrawingObject.ToString();
        }
    }

    public class NovelImageCreator : INovelGeneralCreator
    {
        public string[] GFClassList
        {
            get { return new string[] { "NovelImageWindow", "NovelImageController" }; }
            set { }
        }

        public object CreateObject(string strClassName)
        {
            if (strClassName == "NovelImageWindow")
                return new NovelImageWindow();
            if (strClassName == "NovelImageController")
                return new NovelImageController();
            return null;
        }
    }
}

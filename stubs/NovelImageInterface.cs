// A stand-in for the host program's SDK (NovelImageInterface): the drawing window and its
// controller, as DataSelector uses them.
namespace NovelImageInterface
{
    public interface INovelGeneralDrawingController
    {
        void SetDrawingObject(object drawingObject);
    }

    public interface INovelGeneralDrawingWnd
    {
        void SetDrawingController(INovelGeneralDrawingController controller, bool bBind);
        void MoveDrawingWnd(double x, double y, double width, double height);
        void InvalidateDrawingWnd();
    }
}

// A stand-in for the host program's SDK (NovelGeneralCreatorNS): the creator interface that
// every plug-in's DllMain.CreateGFCreator() hands to the factory.
namespace NovelGeneralCreatorNS
{
    public interface INovelGeneralCreator
    {
        string[] GFClassList { get; set; }
        object CreateObject(string strClassName);
    }
}

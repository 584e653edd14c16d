/*
 * Exposes a hook that returns a new NovelGFCreator, which builds the TomoReconDataSelector
 * activity.
 */
using NovelGeneralCreatorNS;

namespace NovelGeneralFactoryNS
{
    public class DllMain
    {
        public INovelGeneralCreator CreateGFCreator()
        {
            return new TomoReconDataSelector.NovelGFCreator();
        }
    }
}

/*
 * Checks that the shared factory builds the data-selection activity by its class name, with a
 * matching ActivityName, and gives null for a name that no creator lists.
 */
using NovelGeneralFactoryNS;
using Xunit;

namespace TomoReconDataSelector.Tests
{
    public class FactoryTests
    {
        [Fact]
        public void FactoryBuildsTheActivityByNameAndNullForAnUnknownName()
        {
            NovelGeneralActivity.NovelGeneralActivity activity = NovelGeneralFactory.Instance().CreateObject("TomoReconDataSelectorActivity") as NovelGeneralActivity.NovelGeneralActivity;

            Assert.NotNull(activity);
            Assert.Equal("TomoReconDataSelectorActivity", activity.ActivityName);
            Assert.Null(NovelGeneralFactory.Instance().CreateObject("NoSuchActivity"));
        }
    }
}

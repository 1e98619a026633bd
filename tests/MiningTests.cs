using Example;
using Xunit;

namespace Tests
{
    public class MiningTests : HostTest
    {
        [Fact]
        public void TapsCountClicksAndEveryTenthPaysTheLevelsEarnings()
        {
            MiningScene scene = new MiningScene().Load();

            for (int tap = 0; tap < 25; tap++)
                scene.Tap();

            Assert.Equal(25, scene.ClickCount.Value);
            Assert.Equal(10f, scene.Coins.Value);
            Assert.Equal(25, scene.Progress.Count);
            Assert.Equal(1f / 9f, scene.Progress[0], 4);
            Assert.Equal(0f, scene.Progress[9]);
            Assert.Equal(5f / 9f, scene.Progress[24], 4);
        }
    }
}

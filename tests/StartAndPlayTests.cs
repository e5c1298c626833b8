using System.Linq;
using Xunit;

public class StartAndPlayTests : HostTest
{
    [Fact]
    public void startUpLoadsPlayerDataAndGoesOnToTheMenu()
    {
        string[] lines = UnityEngine.EngineHost.Lines.ToArray();
        Assert.Equal(new[] { "scene: Loader", "scene: Menu" }, lines.Where(l => l.StartsWith("scene: ")).ToArray());
        Assert.True(printed(lines, "store: billing started"));
        Assert.NotNull(PlayerDataManager.Instance.playerData);
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, driven as a player would from the Player's commands.</summary>
public class JobTests
{
    [Fact]
    public void Start_ShowsLoaderPanelPaletteAndVersion()
    {
        using Session s = new();
        string shown = s.Run("show");
        Assert.Contains("panels: GameLoaderPanel=on GamePanel=off InfoPanel=off", shown);
        Transform palette = s.Game.Find("ProgressPanel").transform;
        Assert.Equal(139, palette.childCount);
        Assert.Equal("#006699", palette.GetChild(0).name);
        Assert.Contains("VersionText: 1.0.0", shown);
    }
}

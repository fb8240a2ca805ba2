/*
 * Checks the loading screen: after one second its bar and percent text have moved, and the menu
 * scene loads between 14.9 and 15.1 seconds.
 */
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void BarFillsAndTheMenuLoadsAtFifteen()
    {
        var shown = Run("wait 1", "show");
        Assert.Contains("LoadingBar value 1", shown);
        Assert.Contains("load: 06 %", shown);
        shown = Run("wait 13.9");
        Assert.DoesNotContain("scene 1", shown);
        shown = Run("wait 0.2");
        Assert.Contains("text load: 90 %\nscene 1", shown.Replace("\r", ""));
    }
}

using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void LaunchShowsTheCoverPanel()
    {
        Launch();
        Assert.Contains("panels: Canvas/CoverPanel", Program.Screen());
    }
}

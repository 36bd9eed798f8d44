/*
 * Checks through Play.Lines that the splash ignores a key pressed at once, accepts one after half
 * a second, and later moves to the menu unaided.
 */
using Xunit;

public class SplashTests
{
    [Fact]
    public void KeyAfterHalfSecondFadesToMenuButEarlyKeyIsIgnored()
    {
        Assert.Equal(new[] { "level 0", "level 1" }, Play.Lines("Space", "0.6", "Space", "2"));
        Assert.Equal(new[] { "level 0" }, Play.Lines("Space", "2"));
    }

    [Fact]
    public void FadesByItselfAfterTwoPointThreeSeconds()
    {
        Assert.Equal(new[] { "level 0" }, Play.Lines("2.5"));
        Assert.Equal(new[] { "level 0", "level 1" }, Play.Lines("5"));
    }
}

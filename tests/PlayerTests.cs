using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void UltimateCoolsDownForItsFullTimeAfterGoingOff()
    {
        Play.Game();
        Play.Find<PlayerAFKScript>().damageAmount = 0;
        Play.Run("key R");
        Play.Run("wait 3.2");
        Assert.Contains("R: 26.8s", Play.Run("wait 0.02"));
        Assert.Contains("R: 0.2s", Play.Run("wait 26.56"));
        Play.Run("key R");
        Assert.Contains("R: Ready", Play.Run("wait 0.2"));
    }
}

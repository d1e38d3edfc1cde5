/*
 * Checks that loading shows the version, then after 7 s the Game scene replaces LoadingScene while
 * ADManager remains.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LoadingShowsVersionThenLoadsGameKeepingAds()
    {
        using Play play = new Play();
        Assert.Contains("VersionText: 1.0v", play.Do("show"));
        play.Do("wait 7");
        Assert.Equal("Game", Engine.ActiveScene);
        Assert.Null(GameObject.Find("LoadingScene"));
        Assert.NotNull(GameObject.Find("ADManager"));
    }
}

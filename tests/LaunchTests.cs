/*
 * Checks the menu of a first launch, which shows no best score or rubies, and of a second launch
 * on the same data, which shows both once the saved best equals scorePerReadyPlayer.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchShowsTapToPlayAndASecondOneTheBestScoreAndRubies()
    {
        Launch launch = new Launch();
        Assert.True(launch.Active("menuContainer"));
        Assert.True(launch.Active("tapToPlay"));
        Assert.False(launch.Active("menuBestCounter"));
        Assert.False(launch.Active("rubiesCounter"));

        PlayerPrefs.SetInt("bestScore", launch.game.scorePerReadyPlayer);
        PlayerPrefs.SetInt("rubies", 7);
        launch = launch.Relaunch();
        Assert.True(launch.Active("menuBestCounter"));
        Assert.Equal("BEST: " + launch.game.scorePerReadyPlayer, launch.Text("menuBestCounter"));
        Assert.True(launch.Active("rubiesCounter"));
        Assert.Equal("7", launch.Text("rubiesCounter"));
        launch.Dispose();
    }
}

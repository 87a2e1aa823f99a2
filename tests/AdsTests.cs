/*
 * Tests of the ad flows around game over. They cover the rewarded video offered on the game-over
 * screen and after a gift, and the interstitial shown every gameOversPerAd game overs ahead of the
 * game-over screen. They also check that the interstitial is gone once ads are removed, and the
 * toast call on the bridge.
 */
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void GameOverVideoRewardsRubiesAndRestartsTheAdCount()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        g.attempts = g.attemptsPerReadyPlayer;
        g.bestScore = g.scorePerReadyPlayer;
        // This is two short of gameOversPerAd, so the coming miss is not the ad game over and the
        // video panel is offered.
        g.gameOversCount = g.gameOversPerAd - 2;
        l.PlayToMiss();
        Assert.True(l.Active("gameoverContainer"));
        Assert.True(l.Active("videoPanel"));
        int rubies = g.rubies;
        l.Run("send Game StartVideo");
        Assert.False(l.Active("videoPanel"));
        Assert.Equal(0, g.gameOversCount);
        // After 2 s the reward screen shows the video's rubies. One more second passes before they
        // reach the total, the counter text and the saved value.
        l.Run("wait 2");
        Assert.True(l.Active("rewardContainer"));
        Assert.Equal("+" + g.rubiesPerVideo, l.Text("reward_Gems/countField"));
        l.Run("wait 1");
        Assert.Equal(rubies + g.rubiesPerVideo, g.rubies);
        Assert.Equal("" + g.rubies, l.Text("rubiesCounter"));
        Assert.Equal(g.rubies, PlayerPrefs.GetInt("rubies"));
        l.Dispose();
    }

    [Fact]
    public void OneMoreGiftVideoClosesTheGiftAndOpensAVideoReward()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        g.attempts = g.attemptsPerReadyPlayer;
        g.bestScore = g.scorePerReadyPlayer;
        // With giftProgressCounter 0 this is the first gift; 4 s after opening it,
        // reward_OneMorePanel is up.
        g.giftProgressCounter = 0;
        l.PlayToMiss();
        Assert.True(l.Active("giftPanel"));
        l.Run("send Game OpenGemsReward 0", "wait 4");
        Assert.True(l.Active("reward_OneMorePanel"));
        int rubies = g.rubies;
        l.Run("send Game StartVideo");
        Assert.False(l.Active("rewardContainer"));
        l.Run("wait 2");
        Assert.True(l.Active("rewardContainer"));
        Assert.False(l.Active("reward_OneMorePanel"));
        Assert.Equal(rubies + g.rubiesPerVideo, g.rubies);
        l.Dispose();
    }

    [Fact]
    public void InterstitialAtTheAdGameOverThenTheGameOverScreen()
    {
        Launch l = new Launch();
        // This is one short, so this miss is the ad game over: the screen stays hidden for a
        // second and the count drops to 0.
        l.game.gameOversCount = l.game.gameOversPerAd - 1;
        l.PlayToMiss();
        Assert.False(l.Active("gameoverContainer"));
        Assert.Equal(0, l.game.gameOversCount);
        l.Run("wait 1");
        Assert.True(l.Active("gameoverContainer"));

        // Without ads the ad game over shows the screen at once and the count restarts at 1.
        Billing.BillingStore.MarkBought("com.telbetor.hop.remove_ads");
        // Retry, then TryRemoveAds with the remove-ads purchase marked, turns ads off; after that
        // the same miss shows the screen at once.
        l.Run("send Game Retry", "send Game TryRemoveAds");
        Assert.False(l.game.ads);
        l.game.gameOversCount = l.game.gameOversPerAd - 1;
        l.PlayToMiss();
        Assert.True(l.Active("gameoverContainer"));
        Assert.Equal(1, l.game.gameOversCount);
        l.Dispose();
    }

    [Fact]
    public void TheBridgeShowsAToastOnTheJavaSide()
    {
        Launch l = new Launch();
        // The words after the method name arrive as one message, which the output logs with a
        // Toast prefix.
        l.Run("send Singletons showToastOnUiThread Saved to your photos");
        Assert.Contains("Toast: Saved to your photos", l.output.ToString());
        l.Dispose();
    }
}

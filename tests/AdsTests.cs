using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    // Taps to play and runs unsteered until the miss, then through the 0.2 s to GameOver.
    static void PlayToMiss(Launch l)
    {
        l.Run("tap");
        for (int i = 0; i < 300 && !l.game.gameOver; i++) l.Run("wait 0.02");
        l.Run("wait 0.3");
    }

    [Fact]
    public void GameOverVideoRewardsRubiesAndRestartsTheAdCount()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        g.attempts = g.attemptsPerReadyPlayer;
        g.bestScore = g.scorePerReadyPlayer;
        g.gameOversCount = g.gameOversPerAd - 2;
        PlayToMiss(l);
        Assert.True(l.Active("gameoverContainer"));
        Assert.True(l.Active("videoPanel"));
        int rubies = g.rubies;
        l.Run("send Game StartVideo");
        Assert.False(l.Active("videoPanel"));
        Assert.Equal(0, g.gameOversCount);
        l.Run("wait 2");
        Assert.True(l.Active("rewardContainer"));
        Assert.Equal("+" + g.rubiesPerVideo, l.scene.Find("reward_Gems/countField").GetComponent<Text>().text);
        l.Run("wait 1");
        Assert.Equal(rubies + g.rubiesPerVideo, g.rubies);
        Assert.Equal("" + g.rubies, l.scene.Find("rubiesCounter").GetComponent<Text>().text);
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
        g.giftProgressCounter = 0;
        PlayToMiss(l);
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
        l.game.gameOversCount = l.game.gameOversPerAd - 1;
        PlayToMiss(l);
        Assert.False(l.Active("gameoverContainer"));
        Assert.Equal(0, l.game.gameOversCount);
        l.Run("wait 1");
        Assert.True(l.Active("gameoverContainer"));

        // Without ads the ad game over shows the screen at once and the count restarts at 1.
        Billing.BillingStore.MarkBought("com.telbetor.hop.remove_ads");
        l.Run("send Game Retry", "send Game TryRemoveAds");
        Assert.False(l.game.ads);
        l.game.gameOversCount = l.game.gameOversPerAd - 1;
        PlayToMiss(l);
        Assert.True(l.Active("gameoverContainer"));
        Assert.Equal(1, l.game.gameOversCount);
        l.Dispose();
    }

    [Fact]
    public void TheBridgeShowsAToastOnTheJavaSide()
    {
        Launch l = new Launch();
        l.Run("send Singletons showToastOnUiThread Saved to your photos");
        Assert.Contains("Toast: Saved to your photos", l.output.ToString());
        l.Dispose();
    }
}

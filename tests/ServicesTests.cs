/*
 * Plays whole games through Launch and checks what the game reports to the Social,
 * NotificationServices and IronSource types: leaderboard and achievement submissions, a gift
 * reminder notification, and banner visibility around the remove-ads purchase. The static
 * collections and flags these tests read outlive a single Launch. Tests that read them reset them
 * first, so each assertion sees only what that test caused.
 */
using System;
using Billing;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Returns -1 when nothing was reported for the id, so a missing submission can be told apart
    /// from progress of zero.
    /// </summary>
    static double Progress(string id)
    {
        return Social.achievementProgress.TryGetValue(id, out double v) ? v : -1;
    }

    [Fact]
    public void NewBestSubmitsScoreAndAchievementsAndAnOldBestOnlyTheScore()
    {
        // Cleared before each game so the assertions after it count only that game's submissions.
        Social.bestScores.Clear();
        Social.achievementProgress.Clear();
        Launch l = new Launch();
        // A first game scoring 7 is a new best, so it is saved under "bestScore" and posted to the
        // leaderboard.
        l.PlayToMiss(7);
        Assert.Equal(7, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(7, Social.bestScores[CustomUtils.leaderboardId]);
        // Each of the three tiers gets progress: score 7, one game played, no perfect hits.
        foreach (string n in new[] { "1", "2", "3" })
        {
            Assert.Equal(7, Progress("score" + n));
            Assert.Equal(1, Progress("games" + n));
            Assert.Equal(0, Progress("perfect" + n));
        }

        Social.bestScores.Clear();
        Social.achievementProgress.Clear();
        // The second game scores 3, below the best of 7. The leaderboard still receives 7 and the
        // games count rises to 2, but no score achievement is reported.
        l.Run("send Game Retry");
        l.PlayToMiss(3);
        Assert.Equal("BEST: 7", l.Text("game_Best"));
        Assert.Equal(7, Social.bestScores[CustomUtils.leaderboardId]);
        Assert.Equal(-1, Progress("score1"));
        Assert.Equal(2, Progress("games1"));
        l.Dispose();
    }

    [Fact]
    public void LastButOneGiftSchedulesAReminderAfterCloseAndARestartClearsIt()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        // Setting attempts and best score to the ready-player thresholds makes the gift panel
        // appear after the miss.
        g.attempts = g.attemptsPerReadyPlayer;
        g.bestScore = g.scorePerReadyPlayer;
        l.PlayToMiss();
        Assert.True(l.Active("giftPanel"));
        l.Run("send Game OpenGemsReward 0", "wait 2", "send Game CloseReward", "wait 1.5");
        Assert.Empty(NotificationServices.scheduledLocalNotifications);

        // Three short of the end of giftsTime, the next gift opened is the last but one, which
        // does schedule a reminder.
        g.giftProgressCounter = g.giftsTime.Count - 3;
        l.Run("send Game OpenGemsReward 0", "wait 2", "send Game CloseReward");
        DateTime closed = DateTime.Now;
        // No reminder exists 1 second after closing, but one does by 1.3 seconds.
        l.Run("wait 1");
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
        l.Run("wait 0.3");
        LocalNotification n = Assert.Single(NotificationServices.scheduledLocalNotifications);
        Assert.Equal(g.localizer.GetLocalizedString("free_gift"), n.alertBody);
        Assert.Equal(g.localizer.GetLocalizedString("earn"), n.alertAction);
        // The fire date, measured from the close, must fall between the second-to-last giftsTime
        // entry and 3 seconds beyond it.
        double delay = (n.fireDate - closed).TotalSeconds;
        Assert.InRange(delay, g.giftsTime[g.giftsTime.Count - 2], g.giftsTime[g.giftsTime.Count - 2] + 3);

        // Starting the app again cancels the pending reminder.
        l = l.Relaunch();
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
        l.Dispose();
    }

    [Fact]
    public void BannerAfterTheFirstGameAndRemoveAdsAndRestoreTurnAdsOffOnlyOnceTheProductIsBought()
    {
        // Reset because the banner flag is static and shared with other tests.
        IronSource.Agent.bannerShowing = false;
        Launch l = new Launch();
        Assert.False(IronSource.Agent.bannerShowing);
        l.PlayToMiss();
        // Before the product is bought, remove ads, restore and a delivery of its id all leave ads
        // on, and the banner shows after the first game.
        l.Run("send Game OpenSettings", "send Game TryRemoveAds", "send Game TryRestore", "send Game Deliver com.telbetor.hop.remove_ads");
        Assert.True(l.game.ads);
        Assert.True(IronSource.Agent.bannerShowing);

        // Once the product is owned, TryRemoveAds turns ads off, saves 0 under "ads" and hides the
        // banner.
        BillingStore.MarkBought("com.telbetor.hop.remove_ads");
        l.Run("send Game TryRemoveAds");
        Assert.False(l.game.ads);
        Assert.Equal(0, PlayerPrefs.GetInt("ads", 1));
        Assert.False(IronSource.Agent.bannerShowing);

        // Ads are forced back on for the relaunch, so restore, not the saved flag, must turn them
        // off.
        PlayerPrefs.SetInt("ads", 1);
        l = l.Relaunch();
        l.PlayToMiss();
        Assert.True(IronSource.Agent.bannerShowing);
        l.Run("send Game OpenSettings", "send Game TryRestore");
        Assert.False(l.game.ads);
        Assert.Equal(0, PlayerPrefs.GetInt("ads", 1));
        Assert.False(IronSource.Agent.bannerShowing);
        l.Dispose();
    }
}

/*
 * Plays real runs through the host's press, drag and release commands, then checks scoring,
 * misses, gifts, ball rewards, combos, speed and colour steps, and pickups. Play steers each hop
 * at the next tile. Over builds a ready player who has just missed and is at the game-over screen.
 * Panels lists which game-over panels are shown. Each test reads its results from GameScript, the
 * UI texts and the saved PlayerPrefs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    // After each landing, drags toward the next tile's z (plus off) until score reaches points or the ball falls.
    // Returns the highest the ball went.
    static float Play(Launch l, int points, float off = 0)
    {
        GameScript g = l.game;
        float top = 0;
        // The cap of 500 hops ends the loop if the score never reaches points.
        for (int n = 0; n < 500 && !g.gameOver && g.score < points; n++)
        {
            int s = g.score;
            // Before the first point the next tile is pool slot 1; after it, slot 2. The drag is
            // -40 per unit of z, so a tile at z 1.5 with targetX 0 and no offset gives a drag of
            // -60.
            float dz = g.tilesPool[s != 0 ? 2 : 1].position.z + off - g.targetX;
            // InvariantCulture keeps a decimal point in the command whatever the current culture
            // is.
            l.Run("press", "drag " + (-40 * dz).ToString(CultureInfo.InvariantCulture), "release");
            // Each hop gets at most 90 steps of 0.01 s. The loop ends early when the score moves
            // or the run ends.
            for (int i = 0; i < 90 && g.score == s && !g.gameOver; i++)
            {
                l.Run("wait 0.01");
                top = Mathf.Max(top, g.ballTransform.position.y);
            }
        }
        return top;
    }

    static Launch Started()
    {
        Launch l = new Launch();
        l.Run("tap");
        return l;
    }

    // A ready player's run that misses the first tile, at the game-over screen.
    static Launch Over(int seed, int rubies, params string[] balls)
    {
        Launch l = new Launch(null, seed);
        // These values are saved before the relaunch so the new launch loads them: 5 attempts and
        // a best of 10.
        PlayerPrefs.SetInt("attempts", 5);
        PlayerPrefs.SetInt("bestScore", 10);
        PlayerPrefs.SetInt("rubies", rubies);
        foreach (string b in balls)
        {
            PlayerPrefs.SetInt(b, 1);
        }
        l = l.Relaunch(seed);
        l.Run("tap");
        // An offset of 5 aims well past the next tile, so the first hop misses; the 1.5 s wait
        // then brings up the game-over screen.
        Play(l, 1, 5);
        l.Run("wait 1.5");
        return l;
    }

    static string Panels(Launch l)
    {
        // Returns the names of direct children of gameoverContainer that end in Panel and are
        // active themselves, in child order and separated by spaces. It returns an empty string
        // when none are shown.
        return string.Join(" ", l.scene.Find("gameoverContainer").transform.Cast<Transform>()
            .Where(t => t.name.EndsWith("Panel") && t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void TapStartsARunAndEachSteeredLandingScoresAndSpawnsATileFurtherOn()
    {
        // This is reset first, so the check below shows that this launch's tap set it.
        TelbetorPromo.finished = false;
        Launch l = Started();
        Assert.True(TelbetorPromo.finished);
        Assert.False(l.Active("menuContainer"));
        Assert.True(l.Active("gameContainer"));
        Assert.Equal(1, PlayerPrefs.GetInt("attempts"));
        float last = l.game.tilesPool[3].position.x;
        // Three steered hops peak near 4, checked to one decimal place, and the ball ends back at
        // height 1.
        Assert.Equal(4, Play(l, 3), 1);
        Assert.Equal(1, l.game.ballTransform.position.y, 3);
        Assert.False(l.game.gameOver);
        Assert.Equal("3", l.Text("scoreCounter"));
        // After three landings the pool's last slot lies two gaps further along x than before.
        Assert.Equal(last + 2 * l.game.tileGap, l.game.tilesPool[3].position.x);
        l.Dispose();
    }

    [Fact]
    public void AMissDropsTheBallSavesTheNewBestAndRetryGoesBackToTheMenu()
    {
        Launch l = Started();
        Play(l, 2);
        // An offset of 5 makes the third hop miss, so the score stays at 2.
        Play(l, 3, 5);
        Assert.True(l.game.gameOver);
        Assert.Equal(2, l.game.score);
        // 0.15 s after the miss the screen is still hidden. By 1 s the ball has fallen below -20
        // and the screen is up.
        l.Run("wait 0.15");
        Assert.False(l.Active("gameoverContainer"));
        l.Run("wait 0.85");
        Assert.True(l.game.ballTransform.position.y < -20);
        Assert.Equal("NEW BEST", l.Text("game_Best"));
        // The fresh data folder held no best, so 2 is saved as the new best.
        Assert.Equal(2, PlayerPrefs.GetInt("bestScore"));
        Assert.True(l.Active("gameover_RetryButton"));
        Assert.Equal("", Panels(l));
        l.Run("send Game Retry");
        Assert.False(l.Active("gameoverContainer"));
        Assert.True(l.Active("menuContainer"));
        Assert.True(l.Active("tapToPlay"));
        l.Dispose();
    }

    [Fact]
    public void TheGiftPaysTheFirstAmountResetsItsTimerAndClosingRebuildsThePanels()
    {
        Launch l = Over(2, 150);
        Assert.Equal("BEST: 10", l.Text("game_Best"));
        // Seed 2 with 150 rubies offers the gift, plus a reminder showing progress toward the 200
        // for a ball.
        Assert.Equal("150/200", l.Text("ballReminderPanel/Text"));
        Assert.Equal("giftPanel ballReminderPanel", Panels(l));
        l.Run("send Game OpenGemsReward false", "wait 2");
        Assert.True(l.Active("rewardContainer"));
        Assert.Equal("+100", l.Text("countField"));
        Assert.Equal(250, PlayerPrefs.GetInt("rubies"));
        Assert.Equal(0, PlayerPrefs.GetInt("giftProgressCounter"));
        Assert.False(l.game.giftTimer.Ready());
        l.Run("send Game CloseReward");
        Assert.False(l.Active("rewardContainer"));
        Assert.True(l.Active("gameoverContainer"));
        // The first gift paid 100, taking the rubies to 250. On close the panels are rebuilt, now
        // offering the ball and a reminder of the next gift.
        Assert.Equal("ballPanel giftReminderPanel", Panels(l));
        l.Dispose();
    }

    [Fact]
    public void ANewBallSpendsRubiesAndUnlocksALockedBallShownInTheRewardAndCountedByTheShop()
    {
        Launch l = Over(1, 230);
        Assert.True(l.Active("ballPanel"));
        l.Run("send Game OpenBallReward", "wait 2");
        ShopController shop = l.scene.shopBalls;
        Assert.True(l.Active("reward_Ball"));
        Assert.Equal("NEW BALL!", l.Text("reward_Ball/text"));
        // 230 less the 200 spent leaves 30.
        Assert.Equal(30, PlayerPrefs.GetInt("rubies"));
        Assert.StartsWith("Ball", shop.selectedName);
        Assert.Equal(1, PlayerPrefs.GetInt(shop.selectedName));
        Assert.Equal(shop.selectedName, PlayerPrefs.GetString("ball"));
        // The reward's ball uses the same material instance the shop selected.
        Assert.Same(shop.selectedMaterial, l.scene.Find("reward_Ball/ball").GetComponent<MeshRenderer>().material);
        // The shop now counts 2 of 10 balls unlocked.
        Assert.Equal("2/10", l.Text("shop_Label"));
        l.Dispose();
    }

    [Fact]
    public void PerfectLandingsBuildTheComboWithRingsAndFromBonusComboCountGrowTheTiles()
    {
        Launch l = Started();
        GameScript g = l.game;
        // Play is called with rising targets so the state can be checked after each landing.
        Play(l, 2);
        Assert.DoesNotContain(g.perfectRings, r => r.gameObject.activeSelf);
        Play(l, 3);
        Assert.Contains(g.perfectRings, r => r.gameObject.activeSelf);
        Play(l, 5);
        Assert.False(g.ballPerfectParticles.isPlaying);
        Assert.Contains(g.tilesPool, t => t.localScale.x < 3.4f);
        Play(l, 6);
        Assert.True(g.ballPerfectParticles.isPlaying);
        Play(l, 9);
        Assert.All(g.tilesPool, t => Assert.Equal(g.defaultStartScale, t.localScale.x, 2));
        // An offset of 0.6 aims off the tile's centre; by score 12 the perfect particles have
        // stopped.
        Play(l, 10, 0.6f);
        Play(l, 12);
        Assert.False(g.ballPerfectParticles.isPlaying);
        l.Dispose();
    }

    [Fact]
    public void EveryFivePointsTheHopGetsFasterAndEveryTwentyTheTileColourMovesOn()
    {
        Launch l = Started();
        GameScript g = l.game;
        Play(l, 4);
        Assert.Equal(g.defaultTweenTime, g.tweenTime);
        Play(l, 5);
        // At 5 points the tween time is divided by 1.05, checked to four places. The ball speed is
        // checked one point later, at +0.5.
        Assert.Equal(g.defaultTweenTime / 1.05f, g.tweenTime, 4);
        Play(l, 6);
        Assert.Equal(g.defaultBallSpeed + 0.5f, g.ballSpeed);
        Play(l, 19);
        // currentColor is 1 at 19 points and 2 at 21, while the tile material then shows
        // colors[1].
        Assert.Equal(1, g.currentColor);
        Play(l, 21);
        Assert.Equal(2, g.currentColor);
        Assert.Equal(g.colors[1], g.tilesMaterial.color);
        l.Dispose();
    }

    [Fact]
    public void AGemOrLetterIsCollectedOnlyOnTheTileLandedCloseEnough()
    {
        Launch l = Started();
        GameScript g = l.game;
        Play(l, 2);
        Transform gem = g.rubiesPool[0];
        gem.gameObject.SetActive(true);
        // The gem is parented to slot 2, the tile Play aims at next. The letter sits one unit
        // above slot 3.
        gem.parent = g.tilesPool[2];
        g.bonusWordLetter.gameObject.SetActive(true);
        g.bonusWordLetter.position = g.tilesPool[3].position + Vector3.up;
        // An offset of 1.3 lands too far from the tile, so the gem stays and no letter is counted.
        Play(l, 3, 1.3f);
        Assert.True(gem.gameObject.activeSelf);
        Assert.Equal(0, g.currentBonusWordProgress);
        // The gem is parented to slot 2 again so the next aimed hop lands on its tile.
        gem.parent = g.tilesPool[2];
        Play(l, 4);
        Assert.False(gem.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("rubies"));
        Assert.Equal("1", l.Text("rubiesCounter"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentBonusWordProgress"));
        Assert.Equal("B<color=#ddddddff>ONUS</color>", l.Text("bonusWordGameplay"));
        l.Dispose();
    }

    [Fact]
    public void GiftAmountsFollowTheScheduleAndTheThirdGiftsBalanceRule()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        // Each row holds giftProgressCounter, rubies, the expected gift and the seconds on the new
        // gift timer. For example, row {1, 185, 70, 60} pays +70, saves 255 rubies and a counter
        // of 2, and sets about 60 s. Row {3, 0, 100, 120} shows the counter staying at 3.
        foreach (int[] c in new[] { new[] { -1, 0, 100, 10 }, new[] { 1, 73, 110, 60 }, new[] { 1, 30, 100, 60 },
            new[] { 1, 185, 70, 60 }, new[] { 1, 250, 35, 60 }, new[] { 3, 0, 100, 120 } })
        {
            g.giftProgressCounter = c[0];
            g.rubies = c[1];
            l.Run("send Game OpenGemsReward false", "wait 2");
            Assert.Equal("+" + c[2], l.Text("countField"));
            Assert.Equal(c[1] + c[2], PlayerPrefs.GetInt("rubies"));
            Assert.Equal(Math.Min(c[0] + 1, 3), PlayerPrefs.GetInt("giftProgressCounter"));
            // giftTimer is saved as DateTime ticks. The time left must lie within 5 s below the
            // expected seconds.
            double left = (new DateTime(long.Parse(PlayerPrefs.GetString("giftTimer"))) - DateTime.Now).TotalSeconds;
            Assert.InRange(left, c[3] - 5, c[3]);
            l.Run("send Game CloseReward");
        }
        l.Dispose();
    }

    [Fact]
    public void TheLastLockedBallIsNeverASpecialOneAndThenNoBallIsOffered()
    {
        // With Ball1 to Ball5 already unlocked and 400 rubies, Ball6 is the one bought and 200
        // rubies remain.
        Launch l = Over(2, 400, "Ball1", "Ball2", "Ball3", "Ball4", "Ball5");
        l.Run("send Game OpenBallReward", "wait 2");
        Assert.Equal("Ball6", l.scene.shopBalls.selectedName);
        Assert.Equal(200, PlayerPrefs.GetInt("rubies"));
        l.Run("send Game CloseReward");
        // The check is on the lowercase substring, so neither ballPanel nor ballReminderPanel may
        // be shown.
        Assert.DoesNotContain("ball", Panels(l));
        l.Dispose();
    }
}

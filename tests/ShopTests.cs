/*
 * Covers the bonus word flow, the ball and tile shop, settings, rating and the data cheats by
 * sending Game messages, clicking and scrolling through Launch. The tests then read UI state,
 * PlayerPrefs and GameScript fields. Prefs set before Relaunch are read at startup, while
 * GameScript fields changed directly take effect at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Assert.Same on these materials checks that the applied item uses the very instance shown in
    /// the shop.
    /// </summary>
    static Material Mat(Launch l, string item) => l.scene.Find(item + "/mesh").GetComponent<MeshRenderer>().material;
    static Vector3 At(Launch l, string name) => l.scene.Find(name).transform.localPosition;

    [Fact]
    public void CompleteWordButtonPaysCountsAndStartsTheNextWordAtOnceAfterTheVideo()
    {
        Launch l = new Launch();
        // Five attempts and best 10 make the bonus word panel show after a game. Progress 5 makes
        // the next click complete the word.
        PlayerPrefs.SetInt("attempts", 5);
        PlayerPrefs.SetInt("bestScore", 10);
        PlayerPrefs.SetInt("currentBonusWordProgress", 5);
        l = l.Relaunch();
        l.Run("tap", "wait 4");
        Assert.True(l.Active("bonusWordPanel"));
        // Completing pays rubiesPerWord, counts one word, resets progress to 0 and starts the word
        // timer.
        l.Run("send Game BonusWordButtonClick", "wait 3");
        Assert.True(l.Active("rewardContainer"));
        Assert.Equal("+" + l.game.rubiesPerWord, l.Text("reward_Gems/countField"));
        Assert.Equal(l.game.rubiesPerWord.ToString(), l.Text("rubiesCounter"));
        Assert.Equal(1, PlayerPrefs.GetInt("wordsCollected"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentBonusWordProgress", -1));
        Assert.False(l.game.wordTimer.Ready());
        // Two seconds later, the get-it-now panel shows the same countdown as the bonus panel, in
        // the form 0:2x or 0:3x.
        l.Run("wait 2");
        Assert.True(l.Active("reward_GetWordNowPanel"));
        Assert.Equal(l.Text("bonusWordPanel/Word/Timer"), l.Text("NextWordTime/timer"));
        Assert.Matches("^0:[23][0-9]$", l.Text("NextWordTime/timer"));
        // Watching the video readies the timer, closes the reward and shows the next word in
        // colour at once.
        l.Run("send Game StartVideo", "wait 1");
        Assert.True(l.game.wordTimer.Ready());
        Assert.False(l.Active("rewardContainer"));
        Assert.True(l.Active("gameoverContainer"));
        Assert.True(l.Active("bonusWordPanel/Word"));
        string word = PlayerPrefs.GetString("currentBonusWord");
        Assert.Equal("<color=#AE3D77FF>" + word + "</color>", l.Text("bonusWordPanel/Word"));
        l.Dispose();
    }

    [Fact]
    public void WordRewardUnlocksTheFirstReachedColourAndAnIncompleteWordShakes()
    {
        Launch l = new Launch();
        l.Run("tap", "wait 4");
        Vector3 at = At(l, "bonusWordPanel/Word");
        Assert.False(l.scene.sound.source.isPlaying);
        // With no progress saved, clicking an incomplete word shakes it and plays a sound. It
        // settles back within 1 second and pays nothing.
        l.Run("send Game BonusWordButtonClick", "send Game BonusWordButtonClick");
        Assert.NotEqual(at, At(l, "bonusWordPanel/Word"));
        Assert.True(l.scene.sound.source.isPlaying);
        l.Run("wait 1");
        Assert.Equal(at, At(l, "bonusWordPanel/Word"));
        Assert.Equal(0, l.game.rubies);

        // Fourteen words collected plus a completing click makes fifteen. That unlocks Tile2 but
        // not Tile3, and the popup uses Tile2's own material.
        l.game.wordsCollected = 14;
        l.game.currentBonusWordProgress = 5;
        l.Run("send Game BonusWordButtonClick", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Tile2"));
        Assert.False(PlayerPrefs.HasKey("Tile3"));
        Assert.True(l.Active("ColorUnlocked"));
        Assert.Same(Mat(l, "Tile2"), l.scene.Find("ColorUnlocked/tile/mesh").GetComponent<MeshRenderer>().material);
        // The fresh word is masked as at most six question marks joined by spaces, so a 4-letter
        // word shows "? ? ? ?".
        int marks = Mathf.Min(6, PlayerPrefs.GetString("currentBonusWord").Length);
        Assert.Equal("<color=#AE3D77FF>" + string.Join(" ", new string('?', marks).ToCharArray()) + "</color>", l.Text("bonusWordPanel/Word"));
        l.Dispose();
    }

    [Fact]
    public void ShopShowsBothTabsWithCountsAppliesAnItemAndCloses()
    {
        Launch l = new Launch();
        // Owning Ball1 plus the default ball gives the count 2/10.
        PlayerPrefs.SetInt("Ball1", 1);
        l.Run("send Game OpenShop");
        Assert.True(l.Active("shopBalls"));
        Assert.Equal("2/10", l.Text("shop_Label"));
        l.Run("click Ball1");
        Assert.Same(Mat(l, "Ball1"), l.game.ball.GetComponent<Renderer>().material);
        Assert.Equal("Ball1", PlayerPrefs.GetString("ball"));
        l.Run("send Game SwitchShopTabs shop_TilesButton");
        Assert.False(l.Active("shopBalls"));
        // The tiles tab counts only the default as owned and shows the words-collected total.
        Assert.Equal("1/15", l.Text("shop_Label"));
        Assert.Equal("WORDS COLLECTED: 0", l.Text("shopTiles_Label"));
        l.Run("send Game CloseShop");
        Assert.False(l.Active("shopContainer"));
        Assert.True(l.Active("menuContainer"));
        l.Dispose();
    }

    [Fact]
    public void TileColourGoesToSlotZeroRandomPicksAtEachApplyAndLockedItemsShake()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        PlayerPrefs.SetInt("Tile3", 1);
        // Applying Tile3 swaps colours: its colour goes to slot 0 and the old slot-0 colour moves
        // to slot 3. The material colour is compared as text, so differences below the printed
        // precision do not fail it.
        Color c0 = g.colors[0], c3 = Mat(l, "Tile3").color;
        l.Run("send Game OpenShop", "send Game SwitchShopTabs shop_TilesButton", "click Tile3", "wait 1");
        Assert.Equal(c3, g.colors[0]);
        Assert.Equal(c0, g.colors[3]);
        Assert.Equal(c3.ToString(), g.tilesMaterial.color.ToString());

        // The second click ends the first shake at its start before shaking again.
        Vector3 at = At(l, "Tile4");
        // Tile4 is locked, so the click shakes it more than one unit sideways instead of applying
        // it.
        l.Run("click Tile4", "wait 0.05");
        Assert.True(Mathf.Abs(At(l, "Tile4").x - at.x) > 1);
        l.Run("click Tile4", "wait 0.6");
        // After the second click it rests at its start x, to three decimals, and the saved tile
        // stays Tile3.
        Assert.Equal(at.x, At(l, "Tile4").x, 3);
        Assert.Equal("Tile3", PlayerPrefs.GetString("tile"));

        // With random chosen, each shop close re-picks slot 0 from the owned colours. Over eight
        // closes, both c0 and c3 and nothing else must appear.
        l.Run("click RandomTile", "send Game CloseShop");
        HashSet<Color> picked = new HashSet<Color>();
        for (int i = 0; i < 8; i++)
        {
            l.Run("send Game OpenShop", "send Game CloseShop");
            picked.Add(g.colors[0]);
        }
        Assert.Equal(new HashSet<Color> { c0, c3 }, picked);
        l.Dispose();
    }

    [Fact]
    public void ScrollingMovesThePadAndHidesFarItems()
    {
        Launch l = new Launch();
        l.Run("send Game OpenShop");
        Assert.True(l.Active("Default"));
        Assert.False(l.Active("Ball6"));
        // One page of scrolling puts the pad at x 550, hiding the first item and showing Ball6.
        l.Run("scroll balls 1");
        Assert.Equal(550, ((RectTransform)l.scene.Find("shopBalls_ScrollPad").transform).anchoredPosition.x);
        Assert.False(l.Active("Default"));
        Assert.True(l.Active("Ball6"));
        l.Dispose();
    }

    [Fact]
    public void SocialBallsNeedTimeAwayAndFloorsOpensItsLink()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        JavaSide.PackageManager.installed.Clear();
        l.Run("send Game OpenShop");
        // With no time required, coming back after 1 second away unlocks the clicked social ball
        // and shows its reward. Closing the reward returns to the shop with that ball applied.
        g.secondsPerSocialActivity = 0;
        l.Run("click Facebook");
        Assert.Equal("https://www.facebook.com/telbetor", Application.lastOpenedURL);
        l.Run("away 1", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Facebook"));
        Assert.True(l.Active("reward_Ball"));
        l.Run("send Game CloseReward");
        Assert.True(l.Active("shopContainer"));
        Assert.Same(Mat(l, "Facebook"), g.ball.GetComponent<Renderer>().material);

        // With 100 seconds required, 1 second away is too short: the ball shakes, stays locked and
        // no reward opens.
        g.secondsPerSocialActivity = 100;
        Vector3 at = At(l, "Twitter");
        l.Run("click Twitter", "away 1");
        Assert.Equal("https://www.twitter.com/telbetor", Application.lastOpenedURL);
        Assert.NotEqual(at, At(l, "Twitter"));
        Assert.Equal(0, PlayerPrefs.GetInt("Twitter"));
        l.Run("wait 3");
        Assert.False(l.Active("rewardContainer"));

        l.Run("click Floors");
        Assert.Equal("market://details?id=com.telbetor.floors", Application.lastOpenedURL);
        l.Dispose();
    }

    [Fact]
    public void SettingsOpenAndEscapeClosesSettingsOrTheShop()
    {
        Launch l = new Launch();
        // Settings hides the menu behind the white panel. Back closes settings or the shop and
        // returns to the menu.
        l.Run("send Game OpenSettings");
        Assert.True(l.Active("settingsContainer"));
        Assert.True(l.Active("whitePanel"));
        Assert.False(l.Active("menuContainer"));
        l.Run("back");
        Assert.False(l.Active("settingsContainer"));
        Assert.False(l.Active("whitePanel"));
        Assert.True(l.Active("menuContainer"));
        l.Run("send Game OpenShop", "back");
        Assert.False(l.Active("shopContainer"));
        Assert.True(l.Active("menuContainer"));
        l.Dispose();
    }

    [Fact]
    public void RateWhatsNewCheatAndResetToEmptyData()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        l.Run("send Game RateGame");
        Assert.Equal("market://details?id=" + g.ANDROID_APP_ID, Application.lastOpenedURL);
        g.whatsNewPanel.SetActive(true);
        g.whitePanel.SetActive(true);
        l.Run("send Game CloseWhatsNew");
        Assert.False(l.Active("whatsNewPanel"));
        Assert.False(l.Active("whitePanel"));
        Assert.True(l.Active("rubiesCounter"));
        // A number sets both rubies and wordsCollected to it, while text that is not a number sets
        // both to 0.
        l.Run("send Game CheatRubies 120");
        Assert.Equal("120", l.Text("rubiesCounter"));
        Assert.Equal(120, PlayerPrefs.GetInt("wordsCollected"));
        l.Run("send Game CheatRubies lots");
        Assert.Equal("0", l.Text("rubiesCounter"));
        Assert.Equal(0, PlayerPrefs.GetInt("wordsCollected", -1));
        // ResetData asks to quit, and after relaunch rubies, words, the rated flag and unlocked
        // tiles are all gone.
        l.Run("send Game CheatRubies 120", "send Game ResetData");
        Assert.True(Engine.quitRequested);
        l = l.Relaunch();
        Assert.Equal(0, l.game.rubies);
        Assert.Equal(0, l.game.wordsCollected);
        Assert.False(PlayerPrefs.HasKey("ratedGame"));
        Assert.False(PlayerPrefs.HasKey("Tile2"));
        l.Dispose();
    }

    [Fact]
    public void AfterRatingABoughtBallNoLongerBringsTheRatePanel()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        // These values make the rate prompt eligible and keep ads from interrupting, and the
        // rubies pay for two balls.
        g.attempts = 5;
        g.bestScore = 10;
        g.gameOversPerAd = 100;
        g.rubies = 2 * g.rubiesPerBall;
        string[] buyAndReplay = { "tap", "wait 4", "send Game OpenBallReward", "wait 3", "send Game CloseReward", "send Game Retry", "tap", "wait 4" };
        // Buying a ball and replaying brings up the rate panel. After rating, ratedGame is 1 and
        // the same sequence no longer shows it.
        l.Run(buyAndReplay);
        Assert.True(l.Active("ratePanel"));
        l.Run("send Game RateGame", "send Game Retry");
        Assert.Equal(1, PlayerPrefs.GetInt("ratedGame"));
        l.Run(buyAndReplay);
        Assert.False(l.Active("ratePanel"));
        l.Dispose();
    }
}

/*
 * Tests that settings and timers survive a relaunch and reach the UI: the night theme, the sound
 * switch, the English fallback for the best counter, gift and word timers turning ready at game
 * over, and the flashing shop button. Most tests save during one launch; Relaunch then builds a
 * fresh scene on the same data folder, and the checks run on what it loaded.
 */
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClassesTests
{
    /// <summary>
    /// Returns the colour of the Image on the named scene object; the theme checks compare button
    /// colours through it.
    /// </summary>
    static Color Img(Launch l, string name) { return l.scene.Find(name).GetComponent<Image>().color; }

    [Fact]
    public void TheNightThemeIsSavedAndAppliedAgainToTheMenuAndButtonsAtTheNextLaunch()
    {
        Launch launch = new Launch();
        Assert.Equal(Color.white, launch.game.cam.backgroundColor);
        Assert.Equal(launch.game.defaultDarkColor2, Img(launch, "shopButton"));
        launch.Run("send Game SwitchColorScheme false");
        Assert.Equal(launch.game.defaultDarkColor, launch.game.cam.backgroundColor);
        Assert.Equal(Color.white, Img(launch, "shopButton"));
        launch = launch.Relaunch();
        Assert.Equal(1, PlayerPrefs.GetInt("useNightTheme"));
        Assert.Equal(launch.game.defaultDarkColor, launch.game.cam.backgroundColor);
        Assert.Equal(Color.white, Img(launch, "shopButton"));
        // The retry button sits on the game-over screen, which is not yet shown, and is coloured
        // at launch as well.
        Assert.Equal(Color.white, Img(launch, "gameover_RetryButton"));
        launch.Dispose();
    }

    [Fact]
    public void SoundSwitchedOffIsSavedAndStaysSilentAtTheNextLaunch()
    {
        Launch launch = new Launch();
        Assert.True(launch.scene.sound.source.isPlaying);
        launch.Run("send SoundManager SetSound false");
        // The default of 1 makes a missing key fail this check, so the 0 must have been written.
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        launch = launch.Relaunch();
        launch.Run("send SoundManager PlaySound BUTTON");
        Assert.False(launch.scene.sound.source.isPlaying);
        // An icon alpha of 0.3, checked to three decimals, shows the off state loaded from the
        // saved 0.
        Assert.Equal(0.3f, Img(launch, "settings_Sound/icon/state").a, 3);
        launch.Dispose();
    }

    // The data file has English only: another locale falls back to it.
    [Fact]
    public void TheMenuBestCounterIsLocalizedInEnglishForALocaleWithoutItsLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // CurrentCulture is shared with the tests that run after this one, so it is restored in
        // finally.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            Launch launch = new Launch();
            PlayerPrefs.SetInt("bestScore", 12);
            // bestScore is read at launch, so only the relaunch makes the 12 show.
            launch = launch.Relaunch();
            Assert.Equal("BEST: 12", launch.Text("menuBestCounter"));
            launch.Dispose();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // Seed 6 shows the gift reminder and the word reminder at this game over.
    [Fact]
    public void TimersTurningReadyAtGameOverShowTheGiftPanelAndTheWordPanel()
    {
        Launch launch = new Launch();
        PlayerPrefs.SetInt("attempts", 5);
        PlayerPrefs.SetInt("bestScore", 10);
        // Opening a gift in this first launch starts the gift timer, so the gift is not ready at
        // the later game over and its reminder shows instead.
        launch.Run("send Game OpenGemsReward false");
        launch = launch.Relaunch(6);
        GameScript game = launch.game;
        game.wordTimer.Reset(60);
        // A tap with no drag lets the ball miss; 4 s later the game-over panels are up.
        launch.Run("tap", "wait 4");
        Assert.True(launch.Active("giftReminderPanel"));
        Assert.False(launch.Active("giftPanel"));
        Assert.True(launch.Active("bonusWordPanel/Word/Timer"));
        game.giftTimer.Reset(1);
        game.wordTimer.Reset(1);
        launch.Run("wait 0.1");
        Assert.Equal("0:01", launch.Text("giftReminderPanel/Text"));
        Assert.Equal("0:01", launch.Text("bonusWordPanel/Word/Timer"));
        // A real sleep, not a wait command, lets the one-second timers run out, since they count
        // clock time (the gift timer is saved as DateTime ticks).
        Thread.Sleep(1100);
        launch.Run("wait 0.5");
        Assert.False(launch.Active("giftReminderPanel"));
        Assert.True(launch.Active("giftPanel"));
        Assert.False(launch.Active("bonusWordPanel/Word/Timer"));
        // Once the word timer ends, its text is hidden and the whole word shows in one colour.
        Assert.Equal("<color=#AE3D77FF>BONUS</color>", launch.Text("bonusWordPanel/Word"));
        launch.Dispose();
    }

    // A word earned makes the shop button flash, in the night theme too; a theme switch resets it.
    [Fact]
    public void AFlashingButtonPulsesInTheNightThemeUntilResetThenKeepsItsDefaultColour()
    {
        Launch launch = new Launch();
        PlayerPrefs.SetInt("bestScore", 10);
        // Five words are collected with the night theme saved. After the relaunch and 0.25 s the
        // shop button has moved off the night default, white, because it pulses.
        PlayerPrefs.SetInt("wordsCollected", 5);
        PlayerPrefs.SetInt("useNightTheme", 1);
        launch = launch.Relaunch();
        launch.Run("wait 0.25");
        Assert.NotEqual(Color.white, Img(launch, "shopButton"));
        launch.Run("send Game SwitchColorScheme false", "wait 0.25");
        // After the switch to day, the button sits exactly on the day default instead of pulsing.
        Assert.Equal(launch.game.defaultDarkColor2, Img(launch, "shopButton"));
        launch.Dispose();
    }
}

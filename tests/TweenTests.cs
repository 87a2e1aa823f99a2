using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests
{
    [Fact]
    public void TapStartsRunWhoseHopRisesToFourAndLandsOnTheNextTileAndAMissEndsInGameOver()
    {
        Launch l = new Launch();
        GameScript g = l.game;
        Transform ball = g.ballTransform;
        l.Run("tap", "press", "drag " + -g.tilesPool[1].position.z * 40, "release");
        float top = 0, before = 0;
        for (int i = 0; i < 120 && g.score == 0; i++)
        {
            before = ball.position.y;
            l.Run("wait 0.01");
            top = Mathf.Max(top, ball.position.y);
        }
        Assert.Equal(4, top, 1);
        Assert.InRange(before, 1, 2);
        Assert.Equal(1, ball.position.y, 3);
        Assert.Equal("1", g.scoreCounter.GetComponent<Text>().text);
        Assert.False(g.gameOver);

        g.targetX = 20;
        for (int i = 0; i < 120 && !g.gameOver; i++)
        {
            l.Run("wait 0.01");
        }
        Assert.Equal(1, g.score);
        l.Run("wait 0.15");
        Assert.False(l.Active("gameoverContainer"));
        l.Run("wait 0.1");
        Assert.True(l.Active("gameoverContainer"));
        l.Dispose();
    }

    // Kill with complete: the second click ends the first shake at its start before shaking again.
    [Fact]
    public void LockedBallClickedTwiceQuicklyShakesAndEndsBackAtItsPlace()
    {
        Launch l = new Launch();
        l.Run("send Game OpenShop");
        Transform item = l.scene.Find("Ball1").transform;
        float home = item.localPosition.x;
        l.Run("click Ball1", "wait 0.05");
        Assert.True(Mathf.Abs(item.localPosition.x - home) > 1);
        l.Run("click Ball1", "wait 0.6");
        Assert.Equal(home, item.localPosition.x, 3);
        l.Dispose();
    }

    // SetLoops(-1, Yoyo): the menu's tap hint swings to and fro between -130 and 40, still after a minute.
    [Fact]
    public void TapHintSwingsSmoothlyBetweenItsEndsForEver()
    {
        Launch l = new Launch();
        Transform hint = l.scene.Find("tutorial_Tap").transform;
        l.Run("wait 60");
        float min = 999, max = -999, step = 0, last = hint.localPosition.x;
        for (int i = 0; i < 90; i++)
        {
            l.Run("wait 0.01");
            float x = hint.localPosition.x;
            min = Mathf.Min(min, x);
            max = Mathf.Max(max, x);
            step = Mathf.Max(step, Mathf.Abs(x - last));
            last = x;
        }
        Assert.Equal(-130, min, 0);
        Assert.Equal(40, max, 0);
        Assert.True(step < 10);
        l.Dispose();
    }

    // From with SetDelay and OnStart: 2.1 s on, the button jumps to 1.3, flashes and shrinks back to 1.
    [Fact]
    public void SuggestedShareButtonJumpsLargeAfterItsDelayAndShrinksBack()
    {
        Launch l = new Launch();
        Transform b = l.scene.Find("gameover_ShareButton").transform;
        l.Run("send Game SuggestToShare gameover_ShareButton", "wait 2");
        Assert.Equal(1, b.localScale.x);
        for (int i = 0; i < 30 && b.localScale.x == 1; i++)
        {
            l.Run("wait 0.01");
        }
        Assert.Equal(1.3, b.localScale.x, 2);
        l.Run("wait 0.25");
        Assert.Equal(1, b.localScale.x, 3);
        Assert.True(b.GetComponent<CustomButton>().isFlashing());
        l.Dispose();
    }

    // A Sequence plays its steps in order: the box drops, then grows, then the reward shows.
    [Fact]
    public void RewardBoxDropsThenGrowsThenTheRewardShows()
    {
        Launch l = new Launch();
        Transform box = l.game.rewardBox.transform;
        l.Run("send Game OpenReward GEMS", "wait 0.5");
        Assert.InRange(box.position.y, 1, 15);
        Assert.Equal(5, box.localScale.x, 3);
        l.Run("wait 0.8");
        Assert.Equal(0, box.position.y, 3);
        Assert.InRange(box.localScale.x, 5.1f, 5.9f);
        Assert.False(l.Active("rewardContainer"));
        l.Run("wait 0.5");
        Assert.True(l.Active("rewardContainer"));
        Assert.False(box.gameObject.activeSelf);
        l.Dispose();
    }
}

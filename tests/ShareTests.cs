/*
 * Checks that Share at game over writes the share texture to shot.png under the data path. It also
 * checks that Share does nothing while the share suggestion's picture tween runs.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Xunit;

public class ShareTests
{
    [Fact]
    public void ShareAfterGameOverSavesTheShotAndIsIgnoredWhileThePictureTweens()
    {
        Launch l = new Launch();
        l.Run("tap");
        // The target is moved after the tap so the game-over screen is up when Share arrives 2
        // seconds later.
        l.game.targetX = 20;
        l.Run("wait 2", "send Game Share", "wait 0.1");
        Assert.True(l.Active("gameoverContainer"));
        string shot = Path.Combine(l.dataPath, "shot.png");
        byte[] png = File.ReadAllBytes(shot);
        // A PNG starts with a byte followed by "PNG", and its IHDR width and height sit big-endian
        // at offsets 16 and 20. Both must match the share texture.
        Assert.Equal("PNG", Encoding.ASCII.GetString(png, 1, 3));
        Assert.Equal(l.game.shareTexture.width, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        Assert.Equal(l.game.shareTexture.height, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));

        // The suggestion starts the tween. Share is ignored 0.1 seconds in but works again after
        // 2.5 more seconds.
        l.Run("send Game SuggestToShare gameover_ShareButton");
        File.Delete(shot);
        l.Run("send Game Share", "wait 0.1");
        Assert.False(File.Exists(shot));
        l.Run("wait 2.5", "send Game Share", "wait 0.1");
        Assert.True(File.Exists(shot));
        l.Dispose();
    }
}

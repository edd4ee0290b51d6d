/*
 * Loads a two-frame GIF from a zip that Application.dataPath points at, then checks the sprites
 * SpriteUtil builds and how UguiSpreiteAnimation steps an Image through them. Frames drops the
 * cache entry first so each call decodes anew, and restores dataPath in finally so later tests see
 * the old path.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GifTests
{
    // GIF89a, 3 x 2, colours red and blue; frame 1 all red, frame 2 all blue (LZW, min code size 2).
    static readonly byte[] Gif =
    {
        0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 3, 0, 2, 0, 0x80, 0, 0, 255, 0, 0, 0, 0, 255,
        0x2C, 0, 0, 0, 0, 3, 0, 2, 0, 0, 2, 4, 0x04, 0x00, 0x00, 0x05, 0,
        0x2C, 0, 0, 0, 0, 3, 0, 2, 0, 0, 2, 4, 0x4C, 0x12, 0x11, 0x05, 0,
        0x3B,
    };

    // The frames read from a zip standing for the Android package, as GetStreamAssetPath names it.
    static List<Sprite> Frames(bool twice = false)
    {
        EngineHost.Reset();
        SpriteUtil.CaechGifSprites.Remove("two.gif");
        string zip = Path.Combine(Play.TempDir(), "game.apk"), old = Application.dataPath;
        using (ZipArchive a = ZipFile.Open(zip, ZipArchiveMode.Create))
        using (Stream s = a.CreateEntry("assets/gifs/two.gif").Open()) s.Write(Gif);
        Application.dataPath = zip;
        try
        {
            List<Sprite> sprites = SpriteUtil.GetGifSprites("gifs", "two.gif");
            // A second call with the same folder and name must return the very same list, so the
            // result is cached.
            if (twice) Assert.Same(sprites, SpriteUtil.GetGifSprites("gifs", "two.gif"));
            return sprites;
        }
        finally { Application.dataPath = old; }
    }

    [Fact]
    public void GifInTheZipGivesOneSpriteAFrameAndIsCached()
    {
        List<Sprite> sprites = Frames(twice: true);
        Assert.Equal(2, sprites.Count);
        Assert.All(sprites, s => Assert.Equal((3, 2), (s.texture.width, s.texture.height)));
        Assert.All(sprites, s => Assert.Equal((3f, 2f), (s.rect.width, s.rect.height)));
        Assert.NotSame(sprites[0].texture, sprites[1].texture);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnimationShowsTheFramesInTurnThenStopsOrLoops(bool loop)
    {
        List<Sprite> f = Frames();
        var go = new GameObject("gif");
        Image image = go.AddComponent<Image>();
        var anim = go.AddComponent<UguiSpreiteAnimation>();
        int calls = 0;
        anim.finishCallBack = g => { Assert.Same(go, g); calls++; };
        anim.SetData(f, 0.1f, loop);
        var shown = new List<int> { f.IndexOf(image.sprite) };
        // Each 0.12 s wait rounds to 7 frames, about 0.117 s, just past one 0.1 s interval, so
        // every sample advances at most one frame.
        for (int i = 0; i < 6; i++)
        {
            Play.Wait(0.12f);
            shown.Add(f.IndexOf(image.sprite));
        }
        // Frame 0 is shown at once and again after the first interval.
        int[] want = loop ? new[] { 0, 0, 1, 0, 1, 0, 1 } : new[] { 0, 0, 1, 1, 1, 1, 1 };
        Assert.Equal(want, shown.ToArray());
        // Without loop the finish callback runs once with the GameObject and the component
        // disables itself; with loop it never calls back and stays enabled.
        Assert.Equal(loop ? 0 : 1, calls);
        Assert.Equal(loop, anim.enabled);
    }
}

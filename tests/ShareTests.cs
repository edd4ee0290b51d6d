/*
 * Ends a run, taps the share button and checks the screenshot ShareNative writes and when
 * OnShareFinish fires. A coroutine started before the tap waits for end of frame and records the
 * cut objects' alphas, the Cuting flag and whether the PNG exists yet, giving the state just
 * before capture. Size reads the PNG header to check the image's dimensions.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShareTests
{
    Scene scene;
    int done;
    string png, seen;

    // Game over, then the share button; seen: the state at the end of the captured frame, just before the capture.
    ShareNative Share(string file)
    {
        scene = Play.StartRun();
        Play.Die(scene);
        Play.Wait(1f);
        png = Path.Combine(Application.persistentDataPath, file);
        ShareNative s = scene.ShareNative;
        s.OnShareFinish += () => done++;
        s.StartCoroutine(Note());
        IEnumerator Note() { yield return new WaitForEndOfFrame(); seen = State(s) + File.Exists(png); }
        Play.Tap(scene, "shareBtn");
        return s;
    }

    static string State(ShareNative s) => string.Concat(s.cutObjects.Select(o => o.GetComponent<CanvasGroup>().alpha)) + s.Cuting.activeSelf;

    (int, int) Size()
    {
        byte[] b = File.ReadAllBytes(png);
        // Width and height are read big-endian from the IHDR chunk at bytes 16 and 20, after the
        // 8-byte signature and the chunk's length and type.
        Assert.Equal("PNGIHDR", System.Text.Encoding.ASCII.GetString(b, 1, 3) + System.Text.Encoding.ASCII.GetString(b, 12, 4));
        return (BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)));
    }

    [Fact]
    public void BelowApi24CapturesTwiceTheScreenWithTheCutObjectsHiddenThenFinishesOnceAfter300ms()
    {
        ShareNative s = Share("screenshot.png");
        Assert.Equal("00TrueFalse", seen);
        Assert.Equal((Screen.width * 2, Screen.height * 2), Size());
        Assert.Equal("11True", State(s));
        // Below API 24 a second tap does not finish early; the finish fires once, between 0.2 and
        // 0.3 s, when Cuting is cleared.
        Play.Tap(scene, "shareBtn");
        Play.Wait(0.2f);
        Assert.Equal(("11True", 0), (State(s), done));
        Play.Wait(0.1f);
        Assert.Equal(("11False", 1), (State(s), done));
        Play.Wait(0.5f);
        Assert.Equal(1, done);
    }

    [Fact]
    public void Api24AndUpCapturesTheScreenSizeAndFinishesOnceAndTextShareFinishes()
    {
        string os = SystemInfo.operatingSystem;
        // An API-31 system string selects the other path, where the capture is screen-sized and
        // the finish comes at once.
        SystemInfo.operatingSystem = "Android OS 12 / API-31 (x)";
        try
        {
            ShareNative s = Share("shareAndroid001.png");
            Assert.Equal("00TrueFalse", seen);
            Assert.Equal((Screen.width, Screen.height), Size());
            Assert.Equal(("11False", 1), (State(s), done));
            s.ShareText("hi");
            Assert.Equal(2, done);
            Play.Wait(0.5f);
            Assert.Equal(2, done);
        }
        finally
        {
            SystemInfo.operatingSystem = os;
        }
    }
}

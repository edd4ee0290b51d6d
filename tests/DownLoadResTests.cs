/*
 * Runs DownLoadRes against a local HttpListener that serves site/ and records every requested
 * path, while persistentDataPath points at data/. Put writes each server file and its files.txt
 * line, and the constructor saves the list once all entries are in. Serve answers each request on
 * the thread pool; a request for the path in held waits on release, so one test can keep a
 * download open. Until pumps EngineHost frames until a condition holds or ten seconds pass, and
 * Download and NeedUpdate wrap the two entry points with it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// DownLoadRes against a static file server: site/ served over HTTP, the data folder in data/.
/// </summary>
public class DownLoadResTests : IDisposable
{
    readonly string root = Play.TempDir(), site, data;
    readonly HttpListener http = new HttpListener();
    readonly ConcurrentQueue<string> asked = new ConcurrentQueue<string>();
    readonly List<float> progress = new List<float>();
    readonly StringBuilder list = new StringBuilder();
    readonly ManualResetEventSlim release = new ManualResetEventSlim();
    string held;    // answered only after release
    int done;

    public DownLoadResTests()
    {
        site = Directory.CreateDirectory(Path.Combine(root, "site")).FullName;
        data = Directory.CreateDirectory(Path.Combine(root, "data")).FullName;
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that port under the update URL, whose trailing slash the prefix requires.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Util.updateUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        http.Prefixes.Add(Util.updateUrl);
        http.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        EngineHost.Reset();
        Application.persistentDataPath = data;
        Put("a/one.bin", "first file of a", "a");
        Put("a/two.bin", "second, longer file of game a", "a");
        Put("b/three.bin", "game b", "b");
        // Listed as ../x under game a, this entry points outside data/, and the tests expect
        // nothing written at root/x.
        Put("x", "outside the data folder", "a", "../x");
        // Listed with no file on the server, so fetching it gets a 404.
        Put(null, "never served", "c", "c/gone.bin");
        File.WriteAllText(Path.Combine(site, "files.txt"), list.ToString());
    }

    public void Dispose()
    {
        // Setting release first lets any handler still blocked on the held path finish before the
        // listener closes and the folder is deleted.
        release.Set();
        http.Close();
        EngineHost.Reset();
        Directory.Delete(root, true);
    }

    // A file on the server (none when file is null) and its files.txt line.
    void Put(string file, string text, string game, string listed = null)
    {
        byte[] b = Encoding.UTF8.GetBytes(text);
        if (file != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(site, file)));
            File.WriteAllBytes(Path.Combine(site, file), b);
        }
        // Each line is byte length, listed path (the real path unless overridden), lowercase hex
        // MD5 and game, e.g. "game b" gives 6|b/three.bin|md5|b.
        list.Append($"{b.Length}|{listed ?? file}|{Convert.ToHexStringLower(MD5.HashData(b))}|{game}\n");
    }

    void Serve()
    {
        while (http.IsListening)
        {
            HttpListenerContext c;
            // GetContext throws once Close stops the listener, which ends this thread.
            try { c = http.GetContext(); } catch { return; }
            string path = c.Request.Url.AbsolutePath, file = Path.Combine(site, path.TrimStart('/'));
            asked.Enqueue(path);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (path == held) release.Wait();
                if (File.Exists(file)) c.Response.OutputStream.Write(File.ReadAllBytes(file));
                else c.Response.StatusCode = 404;
                c.Response.Close();
            });
        }
    }

    static void Until(Func<bool> ok)
    {
        var clock = Stopwatch.StartNew();
        while (!ok())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            EngineHost.Tick(1 / 60f);
            Thread.Sleep(1);
        }
    }

    DownLoadRes Download(string game)
    {
        done = 0;
        progress.Clear();
        asked.Clear();
        DownLoadRes d = DownLoadRes.GetInstance();
        d.downLoadResName(game, progress.Add, () => done++);
        // After a finish or an error, 30 more frames let any extra callback or request appear, so
        // the tests can check that done stays at 1.
        Until(() => done > 0 || d.isError());
        for (int i = 0; i < 30; i++) EngineHost.Tick(1 / 60f);
        return d;
    }

    static bool NeedUpdate(string game)
    {
        bool? need = null;
        DownLoadRes.GetInstance().NeedUpdateGame(game, b => need = b);
        Until(() => need != null);
        return need.Value;
    }

    void AssertSame(string file) => Assert.Equal(File.ReadAllBytes(Path.Combine(site, file)), File.ReadAllBytes(Path.Combine(data, file)));

    [Fact]
    public void FetchesOnlyTheGamesFilesInsideTheDataFolder()
    {
        Assert.True(NeedUpdate("a"));
        Download("a");
        Assert.Equal(1, done);
        // Only files.txt and game a's two files are requested; the ../x entry, though tagged a, is
        // never fetched.
        Assert.Equal(new[] { "/files.txt", "/a/one.bin", "/a/two.bin" }, asked);
        AssertSame("a/one.bin");
        AssertSame("a/two.bin");
        Assert.Equal(progress.OrderBy(p => p), progress);
        Assert.Equal(100f, progress.Last());
        Assert.False(File.Exists(Path.Combine(data, "b/three.bin")));
        Assert.False(File.Exists(Path.Combine(root, "x")));
        Assert.False(NeedUpdate("a"));
        Assert.True(NeedUpdate("b"));
    }

    [Fact]
    public void SecondRunFetchesNothingAndAChangedFileAgain()
    {
        Download("a");
        // Download resets done and asked, so the second run's single files.txt request shows that
        // files matching their listed hash are skipped.
        Download("a");
        Assert.Equal(1, done);
        Assert.Equal(new[] { "/files.txt" }, asked);
        // The local edit changes the file's hash, so only that file is fetched again.
        File.WriteAllText(Path.Combine(data, "a/two.bin"), "changed locally");
        Download("a");
        Assert.Equal(1, done);
        Assert.Equal(new[] { "/files.txt", "/a/two.bin" }, asked);
        AssertSame("a/two.bin");
    }

    [Fact]
    public void AnEarlierGamesLateFileDoesNotLandOnTheNextGamesFile()
    {
        // Game a's first file is held at the server, so game b downloads while a's request is
        // still open; after release and half a second, b/three.bin must still match the server.
        held = "/a/one.bin";
        DownLoadRes.GetInstance().downLoadResName("a");
        Until(() => asked.Contains(held));
        Download("b");
        Assert.Equal(1, done);
        release.Set();
        var clock = Stopwatch.StartNew();
        Until(() => clock.ElapsedMilliseconds > 500);
        AssertSame("b/three.bin");
    }

    [Fact]
    public void CheckWithoutAFileListAnswersAndLeavesTheStepAlone()
    {
        // With no files.txt the check still answers true and does not set isError.
        File.Delete(Path.Combine(site, "files.txt"));
        Assert.True(NeedUpdate("a"));
        Assert.False(DownLoadRes.GetInstance().isError());
    }

    [Fact]
    public void FileTheServerLacksLeavesTheStepInError()
    {
        // The 404 for c/gone.bin leaves isError set, no finish callback and no file on disk.
        DownLoadRes d = Download("c");
        Assert.True(d.isError());
        Assert.Equal(0, done);
        Assert.False(File.Exists(Path.Combine(data, "c/gone.bin")));
    }
}

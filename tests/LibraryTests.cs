// Library jobs (Telretor) on the engine stand-in, one short test each.
using System;
using System.IO;
using System.Reflection;
using Telretor;
using Telretor.Platform;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;
using Node = Telretor.Node;

/// <summary>
/// Each test gets a cleared engine, a new temporary folder for persistent data and cache, and
/// reloaded PlayerPrefs; AssemblyInfo turns off parallel runs, so tests never share these globals
/// at the same time.
/// </summary>
public class LibraryTests : IDisposable
{
    /// <summary>
    /// Static, so each constructor overwrites it, and Dispose deletes the folder of the test that
    /// just ran.
    /// </summary>
    static string dir;

    public LibraryTests()
    {
        Engine.Clear();
        dir = Path.Combine(Path.GetTempPath(), "telretor-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = Path.Combine(dir, "persistent");
        Application.temporaryCachePath = Path.Combine(dir, "cache");
        // Runs after both paths point into the new folder; StorageSurvivesReload shows that Reload
        // brings back values that were saved before it.
        PlayerPrefs.Reload();
    }

    /// <summary>
    /// Recursive delete, so files the tests write into the cache and persistent folders go too.
    /// </summary>
    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// Each call makes its own GameObject, so components made by separate calls never share an
    /// object.
    /// </summary>
    static T Make<T>(string name = "node") where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>
    /// Reads a private instance field by reflection; a wrong name makes GetField return null, and
    /// the GetValue call then throws.
    /// </summary>
    static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

    [Fact]
    public void NodeSequenceDelaysMovesAndFinishes_StopTweensKeepsButtonAnimation()
    {
        var node = Make<Node>().Create();
        bool done = false;
        // Steps run one after another: a 0.5 s delay, then a 0.5 s move, so the finish falls at
        // 1.0 s.
        node.Sequence(node.Delay(0.5), node.Move(0.5, 10, 20), node.Finish(() => done = true));
        // At 0.4 s the delay is still running, so the node has not moved and the finish has not
        // run.
        Engine.Run(0.4f);
        Assert.False(done);
        Assert.Equal(Vector3.zero, node.transform.localPosition);
        // 0.4 + 0.7 = 1.1 s passes the 1.0 s end, so the move is complete at (10, 20, 0) and the
        // finish has run.
        Engine.Run(0.7f);
        Assert.True(done);
        Assert.Equal(new Vector3(10, 20, 0), node.transform.localPosition);

        bool kept = false, killed = false;
        node.Sequence(node.Delay(0.2), node.Finish(() => kept = true), node.Name("button.animation"));
        node.Sequence(node.Delay(0.2), node.Finish(() => killed = true), node.Name("other"));
        // Stops the sequence named "other" but keeps the one named "button.animation", so after
        // 0.5 s only kept is true.
        node.StopTweens();
        Engine.Run(0.5f);
        Assert.True(kept);
        Assert.False(killed);
    }

    [Fact]
    public void PoolReusesDestroyedNode()
    {
        var pool = Make<Pool>("pool");
        pool.prefab = Make<Node>("prefab");
        Node first = pool.Create();
        // One frame passes between creating and destroying the node.
        Engine.Frame();
        // Destroy only deactivates the node, so the pool can hand the same object out again.
        first.Destroy();
        Assert.False(first.gameObject.activeSelf);
        Node again = pool.Create();
        Assert.Same(first, again);
        Assert.True(again.gameObject.activeSelf);
        // The reused node is still active, so another Create returns a different node.
        Assert.NotSame(again, pool.Create());
    }

    [Fact]
    public void StorageSurvivesReload()
    {
        Storage.SetInt("coins", 42);
        Storage.SetBool("tutorial", true);
        // Save comes before Reload, so the values read afterwards come from what was stored.
        Storage.Save();
        PlayerPrefs.Reload();
        Assert.Equal(42, Storage.GetInt("coins"));
        Assert.True(Storage.GetBool("tutorial"));
        Assert.False(Storage.HasKey("missing"));
    }

    [Fact]
    public void TextSetDataFillsPlaceholdersAndKeepsTemplate()
    {
        var go = new GameObject("label");
        var ui = go.AddComponent<UnityEngine.UI.Text>();
        var text = go.AddComponent<Telretor.Entities.Text>();
        // ^1 and ^2 take the SetData arguments in order.
        text.parameter = "Level ^1 of ^2";
        text.SetData(3, 10);
        Assert.Equal("Level 3 of 10", ui.text);
        // Fills the stored template again rather than the last output, which no longer contains ^1
        // or ^2.
        text.SetData("A", "B");
        Assert.Equal("Level A of B", ui.text);
    }

    [Fact]
    public void ButtonClickRunsEventUnlessInteractionsDisabled()
    {
        var button = Make<Telretor.Entities.Button>("button");
        int clicks = 0;
        var e = new UnityEvent();
        e.AddListener(() => clicks++);
        // Sets the button's private pointerClick event by reflection, so the click can be counted.
        typeof(Telretor.Entities.Button).GetField("pointerClick", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(button, e);
        button.OnPointerClick(new PointerEventData());
        Assert.Equal(1, clicks);
        // With interactions off, the click is ignored and the count stays at 1.
        button.SetInteractions(false);
        button.OnPointerClick(new PointerEventData());
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void AudioStatesPersistAndMusicPausesSources()
    {
        // Makes sure music starts enabled, so the next ChangeState returns DISABLE.
        if (Telretor.Audio.Music.state != Telretor.Audio.Music.State.ENABLE) Telretor.Audio.Music.ChangeState();
        var source = Make<AudioSource>("music");
        source.clip = AudioClip.Create("song", 44100 * 60, 2, 44100, false);
        source.Play();

        // Turning music off pauses sources that are playing, and turning it on again resumes them.
        Assert.Equal(Telretor.Audio.Music.State.DISABLE, Telretor.Audio.Music.ChangeState());
        Assert.False(source.isPlaying);
        // After the reload, the value under states.music shows that the new state was written to
        // storage.
        PlayerPrefs.Reload();
        Assert.Equal((int)Telretor.Audio.Music.State.DISABLE, Storage.GetInt("states.music"));
        Telretor.Audio.Music.ChangeState();
        Assert.True(source.isPlaying);
        Assert.Equal((int)Telretor.Audio.Music.State.ENABLE, Storage.GetInt("states.music"));

        var sound = Telretor.Audio.Sound.ChangeState();
        PlayerPrefs.Reload();
        Assert.Equal((int)sound, Storage.GetInt("states.sound"));
        // Whatever state sound had at the start, each ChangeState returns a different state and
        // stores it.
        Assert.NotEqual(sound, Telretor.Audio.Sound.ChangeState());
    }

    [Fact]
    public void AdRewardsInterstitialFrequencyAndDisable()
    {
        var settings = Make<Telretor.Settings>("settings");
        settings.controller = Make<Node>("controller").Create();
        settings.applicationLogsDisabled = true;
        // The video and interstitial each have their own display and fetch settings; the
        // interstitial frequency is 3.
        settings.ad.incentivized = new Ad.IncentivizedSettings { display = Ad.DisplaySettings.DISPLAY, fetch = Ad.FetchSettings.FETCH_STATIC };
        settings.ad.interstitial = new Ad.InterstitialSettings { display = Ad.InterstitialDisplaySettings.STATIC, fetch = Ad.FetchSettings.FETCH_STATIC, frequency = 3 };
        Ad.Enable();
        Ad.Connect();

        bool? rewarded = null;
        Ad.Show(Ad.Type.INCENTIVIZED, ok => rewarded = ok);
        // The callback has run by the time Show returns; no engine time passes.
        Assert.True(rewarded);

        // A video closed before its end pays nothing, and the sound that the ad paused plays on.
        Telretor.Audio.Music.state = Telretor.Audio.Music.State.ENABLE;
        var source = Make<AudioSource>("sound");
        source.clip = AudioClip.Create("sound", 44100, 1, 44100, false);
        source.Play();
        var reward = IronSourceEvents.onRewardedVideoAdRewardedEvent;
        // With the rewarded event handler removed, the video can only end without a reward, so the
        // callback gets false; the handler is put back at once for later shows.
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
        Ad.Show(Ad.Type.INCENTIVIZED, ok => rewarded = ok);
        IronSourceEvents.onRewardedVideoAdRewardedEvent = reward;
        Assert.False(rewarded);
        Assert.True(source.isPlaying);

        // The interstitial follows its own fetch setting, so a video fetch of NONE changes nothing.
        var shown = new System.Collections.Generic.List<bool>();
        settings.ad.incentivized.fetch = Ad.FetchSettings.NONE;
        // With frequency 3, only the third finish shows an interstitial, which gives false, false,
        // true.
        for (int i = 0; i < 3; i++) Ad.OnFinish(ok => shown.Add(ok));
        Assert.Equal(new[] { false, false, true }, shown);
        // Once the interstitial is over, the time scale is back at 1 and the paused sound is
        // playing again.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(source.isPlaying);

        Ad.Show(Ad.Type.BANNER);
        Assert.True(IronSource.Agent.bannerShown);
        Ad.Disable();
        // Disabling hides the banner and, as the reload shows, stores DISABLE under states.ad.
        Assert.False(IronSource.Agent.bannerShown);
        PlayerPrefs.Reload();
        Assert.Equal((int)Ad.State.DISABLE, Storage.GetInt("states.ad"));
        shown.Clear();
        for (int i = 0; i < 3; i++) Ad.OnFinish(ok => shown.Add(ok));
        // Once ads are disabled, even the third finish shows nothing.
        Assert.Equal(new[] { false, false, false }, shown);
    }

    [Fact]
    public void DownloadIsCachedAndReadBackFromCache()
    {
        string source = Path.Combine(dir, "song.txt");
        File.WriteAllText(source, "notes");
        var loader = ResouceDownloadWithCache.Instance;
        string first = null, second = null, cached = null;
        loader.StartCoroutine(loader.CoroutineLoadFromCacheOrDownload("file://" + source, 1, CachingType.TEXTASSET, null, (www, path) => { first = www.text; cached = path; }));
        Engine.Run(0.5f);
        Assert.Equal("notes", first);
        Assert.Equal("notes", File.ReadAllText(cached));
        File.Delete(source);
        // The source file is gone, so this second load with the same URL and version 1 can only
        // get "notes" from the cache.
        loader.StartCoroutine(loader.CoroutineLoadFromCacheOrDownload("file://" + source, 1, CachingType.TEXTASSET, null, (www, path) => second = www?.text));
        Engine.Run(0.5f);
        Assert.Equal("notes", second);
    }

    [Fact]
    public void CaptureKeepsLastFramesAndPreviewShowsThem()
    {
        var capture = Make<Telretor.Capture>("capture");
        // Set before the first Frame, so the node creates itself.
        capture.GetComponent<Node>().autocreate = true;
        capture.frames = 2;
        capture.time = 2;
        Engine.Frame();
        capture.SetState(true);
        Engine.Run(0.2f);
        // With frames 2 and time 2, the capture holds 3 textures after 0.2 s of recording.
        Assert.Equal(3, capture.GetCount());
        var next = capture.GetTexture(0);
        Engine.Frame();
        // Each frame moves textures up one index, so the texture at index 0 is at index 1 one
        // frame later.
        Assert.Same(next, capture.GetTexture(1));

        capture.SetState(false);
        var go = new GameObject("preview");
        // The object stays inactive until capture is assigned, so the preview has its capture by
        // the time it is enabled.
        go.SetActive(false);
        var preview = go.AddComponent<CapturePreview>();
        preview.capture = capture;
        go.SetActive(true);
        var image = go.GetComponent<UnityEngine.UI.RawImage>();
        // The preview shows index 3, then 2, then 1, then wraps back to 3, one step per frame;
        // capturing is off, so the indices stay fixed.
        Assert.Same(capture.GetTexture(3), image.texture);
        Engine.Frame();
        Assert.Same(capture.GetTexture(2), image.texture);
        Engine.Frame();
        Assert.Same(capture.GetTexture(1), image.texture);
        Engine.Frame();
        Assert.Same(capture.GetTexture(3), image.texture);
    }

    [Fact]
    public void HudFpsReportsRateOfItsInterval()
    {
        var fps = Make<Evvezo.Utils.HUDFPS>("fps");
        // One second of 0.02 s frames is 50 frames per second, and the value is stored with one
        // decimal.
        Engine.Run(1f, 1f / 50f);
        Assert.Equal("50.0", Field(fps, "sFPS"));
        // After 1.5 s of 0.04 s frames, the stored string shows the new rate of 25.
        Engine.Run(1.5f, 1f / 25f);
        Assert.Equal("25.0", Field(fps, "sFPS"));
    }
}

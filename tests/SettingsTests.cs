// The settings screen, "More" (issue 8), as a player meets it.
using System;
using System.IO;
using Telretor;
using Telretor.Application;
using Telretor.Audio;
using Telretor.Platform;
using Xunit;
using Switch = Telretor.Application.Misc.Buttons.Switch;

/// <summary>
/// Exercises the settings screen the way a player meets it, by tapping through the test driver and
/// then checking game state, stored settings and console output. More opens the screen from the
/// menu, and each test calls it after Start. Printed captures everything written to the console
/// while an action runs. The tests check that the switches toggle and survive a restart, that the
/// link buttons print one OpenURL line each, and that restore, remove-ads and leaderboards are
/// refused before close returns to the menu.
/// </summary>
public class SettingsTests : GameTest
{
    Telretor.Application.Screens.More More()
    {
        // The caller must already be on the menu, because the tap path is relative to it; the 1.5
        // second wait lets the screen transition finish before the state is checked.
        Assert.True(driver.Tap("menu/buttons/more"));
        driver.Wait(1.5);
        Assert.Equal(Controller.State.MORE, controller.state);
        return controller.screens.more;
    }

    // What the game prints to the console while it does that.
    static string Printed(Action action)
    {
        // The original writer is kept and put back in finally, so that an assertion failing inside
        // the action cannot leave later tests writing into this discarded StringWriter.
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(output); }
        return printed.ToString();
    }

    [Fact]
    public void SwitchesToggleAndAreKeptAfterRestart()
    {
        Start();
        var b = More().buttons;
        // On a fresh start all three switches begin enabled.
        Assert.Equal(new[] { Switch.State.ENABLE, Switch.State.ENABLE, Switch.State.ENABLE }, new[] { b.sound.state, b.music.state, b.vibration.state });
        string printed = Printed(() =>
        {
            driver.Tap("more/buttons/sound");
            driver.Tap("more/buttons/music");
            driver.Tap("more/buttons/vibration");
            // The wait runs inside the capture, so anything the taps print while they take effect
            // is included.
            driver.Wait(0.5);
        });
        Assert.Equal((Sound.State.DISABLE, Music.State.DISABLE, Vibration.State.DISABLED), (Sound.state, Music.state, Vibration.state));
        Assert.Equal(Switch.State.DISABLE, b.vibration.state);
        // With vibration off, nothing about vibration reaches the console, so a disabled switch is
        // silent.
        Assert.DoesNotContain("Vibration", printed);
        // Switched back on, it vibrates.
        printed = Printed(() => { driver.Tap("more/buttons/vibration"); driver.Wait(0.5); });
        // Turning vibration back on prints a PUSH and a POP pair.
        Assert.Contains("Vibration: PUSH", printed);
        Assert.Contains("Vibration: POP", printed);
        // This turns vibration off again, so that all three switches are off before the restart.
        driver.Tap("more/buttons/vibration");

        // Start again reloads from storage, so the disabled states below must have been persisted.
        Start();
        b = More().buttons;
        Assert.Equal(new[] { Switch.State.DISABLE, Switch.State.DISABLE, Switch.State.DISABLE }, new[] { b.sound.state, b.music.state, b.vibration.state });
        // A disabled switch shows "OFF" in text2 and leaves text1 uncreated.
        Assert.Equal("OFF", b.sound.text2.GetComponent<TMPro.TMP_Text>().text);
        Assert.False(b.sound.text1.states.create);
    }

    [Fact]
    public void LinksOpenTheirAddresses_SwappedSongIsUnlocked()
    {
        // Opens links from the settings screen, then checks that remote config can reorder which
        // song comes first.
        Start();
        // The rate button is there after more than five games started.
        TrackCounter.UpdateCounter(CountType.PlayStarted, 6);
        // The privacy address comes from remote config, the file in the data folder.
        File.WriteAllText(Path.Combine(dir, "data", "remote-config"), "privacy_policy=https://example.com/privacy\n");
        More();
        string printed = Printed(() =>
        {
            foreach (var link in new[] { "facebook", "twitter", "instagram", "privacypolicy", "rate" }) Assert.True(driver.Tap("more/buttons/" + link));
            Assert.True(driver.Tap("more/application"));
        });
        Assert.Contains("OpenURL: https://www.facebook.com/", printed);
        Assert.Contains("OpenURL: https://twitter.com/", printed);
        Assert.Contains("OpenURL: https://www.instagram.com/", printed);
        Assert.Contains("OpenURL: market://details?id=com.example.", printed);
        // Appending the newline makes the printed address match exactly, with nothing trailing it.
        Assert.Contains("OpenURL: https://example.com/privacy" + System.Environment.NewLine, printed);
        // Five link buttons plus the application tap make six taps, and each must print exactly
        // one OpenURL line.
        Assert.Equal(6, printed.Split("OpenURL: ").Length - 1);

        // A swapped song comes first and is the one unlocked.
        File.WriteAllText(Path.Combine(dir, "data", "remote-config"), "swap_song_index=2\n");
        Start();
        var song = controller.controllers.songs.GetCurrentLevel();
        Assert.Equal(("Song Three", "DEFAULT"), (song.title, song.unlockType));
    }

    [Fact]
    public void RestoreRemoveAdsAndLeaderboardsAreRefused_CloseGoesToMenu()
    {
        Start();
        var b = More().buttons;
        Assert.True(driver.Tap("more/buttons/restore"));
        // A refused button answers by shaking; the value from RewardTests.Shake must exceed 5.
        Assert.True(RewardTests.Shake(driver, b.restore, 3) > 5);
        Assert.True(driver.Tap("more/buttons/ad"));
        Assert.True(RewardTests.Shake(driver, b.ad, 3) > 5);
        // The remove-ads refusal leaves Ad enabled both in memory and in the stored int.
        Assert.Equal(Ad.State.ENABLE, Ad.state);
        Assert.Equal((int)Ad.State.ENABLE, Storage.GetInt("states.ad"));
        Assert.True(driver.Tap("more/buttons/services"));
        Assert.True(RewardTests.Shake(driver, b.services, 6) > 5);
        // The leaderboard refusal opens no process popup.
        Assert.False(controller.popups.process.states.create);

        Assert.True(driver.Tap("more/buttons/close"));
        // A one second wait lets the close transition finish; afterwards the menu is created and
        // the settings screen is gone.
        driver.Wait(1);
        Assert.Equal(Controller.State.MENU, controller.state);
        Assert.True(controller.screens.menu.states.create);
        Assert.False(controller.screens.more.states.create);
    }
}

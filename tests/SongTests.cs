// Issue 10: songs chosen, downloaded and cached, and the music that follows a level, played as a player plays.
using System;
using System.IO;
using System.Linq;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Xunit;

/// <summary>
/// Plays song features end to end: a second song is downloaded from a folder served as the song
/// server, and then its cache is used and removed in turn. A second test times the level music
/// against the plates and checks that switching music off in settings silences it. Begin starts a
/// level from the menu, and it expects the menu to be current.
/// </summary>
public class SongTests : GameTest
{
    // Starts a level from the menu.
    void Begin()
    {
        Assert.True(driver.Tap("controller/screens/menu/buttons/start"));
        driver.Wait(1);
    }

    [Fact]
    public void SecondSongDownloadsWithProgress_NextStartReadsTheCache_WithoutServerAndCacheTheGameGoesOn()
    {
        // The server is a folder inside the test directory, with the song at Songs/song2.mp3.
        string server = Path.Combine(dir, "server"), file = Path.Combine(server, "Songs", "song2.mp3");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // 64000 zero bytes make the download long enough for intermediate percentages to be seen.
        File.WriteAllBytes(file, new byte[64000]);
        Start(server: server);
        Assert.True(driver.Tap("controller/screens/menu/buttons/song"));
        driver.Wait(1);
        // The element's path is not fixed, so it is found by its item: the song with index 1.
        string two = Driver.PathOf(driver.Buttons().OfType<DisplayStoreElement>().Single(e => e.item.type == Item.Type.SONG && e.item.index == 1).transform);
        // The element is tapped twice, half a second apart, before progress is sampled.
        Assert.True(driver.Tap(two));
        driver.Wait(0.5);
        Assert.True(driver.Tap(two));
        // Samples the progress label 40 times, 0.05 seconds apart, which covers two seconds; null
        // is dropped for any sample taken while the popup is absent.
        var shown = Enumerable.Range(0, 40).Select(_ => { driver.Wait(0.05); return Label("controller/popups/process/texts/process"); }).Where(t => t != null).ToList();
        // At least one percentage short of 100% must be seen, which shows that progress was
        // reported along the way and not only at the end.
        Assert.Contains(shown, t => t.EndsWith("%") && t != "100%");
        Assert.Contains("Done!", shown);
        driver.Wait(3);
        Assert.Equal(Controller.State.MENU, controller.state);
        Assert.DoesNotContain("process", Label("popups"));
        Assert.Equal("Song Two", Label("controller/screens/menu/song/text"));
        // Exactly one file is cached, and its name is the name of the clip being played.
        string cached = Path.GetFileName(Directory.GetFiles(Path.Combine(dir, "data", "cache")).Single());
        Assert.Equal(cached, controller.controllers.songs.audioSource.clip.name);

        // With the server file gone, the next Start must load the song from the cache.
        File.Delete(file);
        Start(server: server);
        driver.Wait(1);
        Assert.Equal("Song Two", Label("controller/screens/menu/song/text"));
        Assert.Equal(cached, controller.controllers.songs.audioSource.clip?.name);

        // With both the server file and the cache gone, the game still reaches the menu with no
        // popup and no clip.
        File.Delete(Path.Combine(dir, "data", "cache", cached));
        Start(server: server);
        driver.Wait(1);
        Assert.Equal(Controller.State.MENU, controller.state);
        Assert.DoesNotContain("process", Label("popups"));
        Assert.Null(controller.controllers.songs.audioSource.clip);
    }

    [Fact]
    public void MusicStartsAtTheFirstPlateAndPausesAtTheLast_NothingPlaysWhenSwitchedOff()
    {
        Start();
        var audio = controller.controllers.songs.audioSource;
        Begin();
        // The music does not play before the first plate is reached.
        Assert.False(audio.isPlaying);
        PlayTests.Steer(driver, () => controller.character.currentPlate);
        Assert.Equal(PlateType.BEGIN_STAGE, controller.character.currentPlate.platePosition.plateType);
        // One more frame lets playback begin; the time must be near the start of the song.
        driver.Frame();
        Assert.True(audio.isPlaying);
        Assert.InRange(audio.time, 0f, 0.2f);
        PlayTests.Steer(driver, () => controller.state == Controller.State.COMPLETE);
        Assert.Equal(Controller.State.COMPLETE, controller.state);
        Assert.Equal(PlateType.END_STAGE, controller.character.currentPlate.platePosition.plateType);
        // After completion the music pauses rather than rewinding, so time keeps the value it had
        // and is past three seconds.
        float at = audio.time;
        driver.Wait(2.5);
        Assert.False(audio.isPlaying);
        Assert.True(audio.time >= at && audio.time > 3);

        Start();
        audio = controller.controllers.songs.audioSource;
        Assert.True(driver.Tap("controller/screens/menu/buttons/more"));
        driver.Wait(1);
        // This turns the music switch off; by plate index 2 the level is still in GAME and nothing
        // plays.
        Assert.True(driver.Tap("controller/screens/more/buttons/music"));
        Assert.True(driver.Tap("controller/screens/more/buttons/close"));
        driver.Wait(1);
        Begin();
        PlayTests.Steer(driver, () => controller.character.currentPlate && controller.character.currentPlate.index >= 2);
        Assert.Equal(Controller.State.GAME, controller.state);
        Assert.False(audio.isPlaying);
    }
}

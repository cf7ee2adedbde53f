// Issue 8: the pause popup stops the game, and each of its ways out.
using System.Linq;
using UnityEngine;
using Xunit;
using State = Telretor.Application.Controller.State;

public class PauseTests : GameTest
{
    // Where the ball, the camera and every node of the board are.
    string World() => string.Join(" ", controller.environment.parent.GetComponentsInChildren<Transform>()
        .Append(controller.character.transform).Append(controller.cameras.main.transform).Select(t => (t.position, t.localScale).ToString()));

    void Play()
    {
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        PlayTests.Steer(driver, () => controller.counter.values.levelProgress.progress == 2);
        Pause();
    }

    void Pause()
    {
        driver.Release();
        Assert.True(driver.Tap("game/buttons/pause"));
        Assert.True(controller.IsPause());
    }

    [Fact]
    public void PauseStopsTheGameAndEachWayOut()
    {
        Start();
        Play();
        var music = controller.controllers.songs.audioSource;
        var (world, time) = (World(), music.time);
        driver.Wait(1);
        Assert.Equal(world, World());
        Assert.False(music.isPlaying);
        Assert.Equal(time, music.time);

        // Resume goes on where it stopped.
        Assert.True(driver.Tap("pause/buttons/resume"));
        driver.Wait(1);
        Assert.Equal(State.GAME, controller.state);
        Assert.False(controller.IsPause());
        Assert.True(music.isPlaying);
        Assert.True(controller.character.transform.position.z > 4);

        // Restart: the level again from PREPARE; the first touch goes on playing.
        Pause();
        driver.Wait(0.7);
        Assert.True(driver.Tap("pause/buttons/restart"));
        driver.Wait(1.5);
        Assert.Equal(State.PREPARE, controller.state);
        Assert.Equal((0, 0), (controller.counter.values.score.current, controller.counter.values.levelProgress.progress));
        Assert.Equal(new Vector3(0, 3, 0), controller.character.transform.position);
        PlayTests.Steer(driver, () => controller.counter.values.levelProgress.progress == 2, seconds: 3);
        Assert.Equal((State.GAME, 2), (controller.state, controller.counter.values.levelProgress.progress));

        // Menu: the game ends, the menu comes back without music.
        Pause();
        driver.Wait(0.7);
        Assert.True(driver.Tap("pause/buttons/menu"));
        driver.Wait(2);
        Assert.Equal(State.MENU, controller.state);
        InMenu();
        Assert.False(music.isPlaying);

        // More: the settings screen; its close comes back to the menu alone.
        Play();
        Assert.True(driver.Tap("pause/buttons/more"));
        driver.Wait(2);
        Assert.Equal(State.MORE, controller.state);
        Assert.Contains("screens: more\npopups: \n", driver.Show());
        Assert.True(driver.Tap("more/buttons/close"));
        driver.Wait(1);
        Assert.Equal(State.MENU, controller.state);
        InMenu();
    }

    // The menu alone: no screen, popup or level progress of the game left.
    void InMenu()
    {
        var shown = driver.Show();
        Assert.Contains("screens: menu\npopups: \n", shown);
        Assert.DoesNotContain("displayLevelProgress", shown);
    }
}

// Issue 4: a level played through the scene by steering, a missed plate, and the rules under them.
using System;
using System.Linq;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Xunit;
using State = Telretor.Application.Controller.State;

public class PlayTests : GameTest
{
    // The plate the ball hops to next: the nearest one not yet passed.
    internal static Plate NextPlate(Controller c)
    {
        float z = c.character.transform.position.z - 0.5f;
        return c.elements.plate.GetElements().OfType<Plate>().Where(p => p && p.states.create && p.transform.position.z > z)
            .OrderBy(p => p.transform.position.z).FirstOrDefault();
    }

    // Takes hold of the pointer and, every few frames, moves it so that the ball goes over the next plate's x
    // (plus aside), a full-screen drag moving the ball 2 × space.x; lifts and takes hold again at the other edge
    // where the screen ends. Plays until done or the time runs out.
    internal static void Steer(Driver driver, Func<bool> done, double aside = 0, double seconds = 20)
    {
        var c = driver.controller;
        double pointer = 0.5;
        driver.Release();
        driver.Hold(pointer);
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            var plate = NextPlate(c);
            if (frame % 3 != 0 || !plate) { driver.Frame(); continue; }
            double to = pointer + (plate.GetPositionX() + aside - c.character.GetPositionX()) / c.control.GetSpace();
            if (to < 0 || to > 1)
            {
                driver.Release();
                driver.Hold(pointer = to < 0 ? 1 : 0);
                to = pointer + (plate.GetPositionX() + aside - c.character.GetPositionX()) / c.control.GetSpace();
            }
            driver.Move(pointer = to);
        }
    }

    // Through what comes before the finish screen: the promotion screen when due, the mission and skin popups.
    internal static void ToFinish(Driver driver)
    {
        for (int i = 0; i < 4 && driver.controller.state != State.FINISH; i++)
        {
            if (driver.Tap("promotion/buttons/complete")) driver.Wait(4);
            driver.Tap("buttons/close");
            driver.Wait(1.5);
        }
    }

    [Fact]
    public void LevelPlayedThroughThenNextLevel()
    {
        Start();
        Assert.True(driver.Tap("menu/buttons/start"));
        driver.Wait(0.5);
        Assert.Equal(State.PREPARE, controller.state);
        Assert.True(controller.screens.prepare.states.create);
        Assert.Equal(new UnityEngine.Vector3(0, 3, 0), controller.character.transform.position);
        var stage = controller.controllers.challenges.GetStageData(0);
        Assert.Equal(stage.platePositions.Count, controller.counter.values.levelProgress.max);
        Steer(driver, () => controller.state == State.COMPLETE);
        Assert.Equal(State.COMPLETE, controller.state);
        Assert.Equal(1, controller.counter.values.level);
        // Each landing but the last scores 1 + level.
        Assert.True(controller.counter.values.score.current >= stage.platePositions.Count - 1);
        Assert.Equal(controller.counter.values.levelProgress.max, controller.counter.values.levelProgress.progress);
        driver.Release();
        driver.Wait(4);
        Assert.False(controller.controllers.songs.audioSource.isPlaying);
        ToFinish(driver);
        Assert.Equal(State.FINISH, controller.state);
        int best = controller.counter.values.score.best, currency = controller.counter.values.currency, games = controller.counter.values.games;
        Assert.True(best > 0);

        Assert.True(driver.Tap("finish/buttons/action"));
        driver.Wait(1);
        Assert.Equal(State.PREPARE, controller.state);
        var next = controller.controllers.challenges.GetStageData(1);
        Assert.Equal(next.platePositions.Count, controller.counter.values.levelProgress.max);
        Assert.All(controller.elements.plate.GetElements().OfType<Plate>().Where(p => p.states.create),
            p => Assert.Equal(next.platePositions[p.index].position, p.transform.position));

        Start();
        var v = controller.counter.values;
        Assert.Equal((1, best, currency), (v.level, v.score.best, v.currency));
        Assert.Equal(games, Storage.GetInt("values.games"));
    }

    [Fact]
    public void MissedPlateEndsTheLevel()
    {
        Start();
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        // Two landings, then steered 4 aside of the next plate (3 wide): the ball falls past it.
        Steer(driver, () => controller.counter.values.levelProgress.progress == 2);
        Steer(driver, () => controller.state != State.GAME, aside: 4, seconds: 3);
        Assert.Equal(State.LOSE, controller.state);
        Assert.True(controller.character.GetPositionY() < -0.5);
    }

    [Fact]
    public void StagesAndProgressRules()
    {
        Start();
        var challenges = controller.controllers.challenges;
        float space = challenges.settings.space.x;
        for (int level = 0; level < challenges.settings.maxStage; level++)
        {
            var plates = challenges.GetStageData(level).platePositions;
            Assert.Equal(PlateType.BEGIN_STAGE, plates[0].plateType);
            Assert.Equal(0, plates[0].position.x);
            Assert.Equal(PlateType.END_STAGE, plates[^1].plateType);
            Assert.All(plates.Skip(1).SkipLast(1), p => Assert.Equal(PlateType.STACK, p.plateType));
            // Swinging plates start half their swing aside (ControllerChallenges.cs MovingPattern, SnakePattern).
            Assert.All(plates, p =>
            {
                float half = p.pattern is ControllerChallenges.MovingPattern ? ((int)p.pattern.difficult + 4) * challenges.settings.distance.x / 2 : 0;
                Assert.InRange(p.position.x, -space - half, space + half);
            });
        }

        var counter = controller.counter;
        counter.ResetLevelProgress(3);
        Assert.False(counter.OnProgress(2));
        Assert.True(counter.OnProgress(2));
        Assert.Equal(3, counter.values.levelProgress.progress);
        Assert.True(counter.values.levelProgress.complete);
    }
}

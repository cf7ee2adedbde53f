// Issue 5: a lost level, revived, closed to the finish screen, and offline through the promotion screen.
using System;
using System.Linq;
using Telretor;
using Telretor.Application.Entities;
using Xunit;
using State = Telretor.Application.Controller.State;

public class LoseTests : GameTest
{
    void Lose()
    {
        PlayTests.Steer(driver, () => controller.state > State.GAME, aside: 4, seconds: 5);
        Assert.Equal(State.LOSE, controller.state);
        for (int i = 0; i < 180 && controller.state == State.LOSE; i++) driver.Frame();
        driver.Release();
    }

    int Landed() => controller.character.currentPlate.index;

    [Fact]
    public void LoseReviveGoOnThenLoseAndClose()
    {
        Start();
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        PlayTests.Steer(driver, () => controller.character.currentPlate && Landed() == 2);
        Lose();
        Assert.Equal(State.REVIVE, controller.state);
        var v = controller.counter.values;
        int score = v.score.current, progress = v.levelProgress.progress, fell = Landed();
        // The completion text grows in after a second.
        driver.Wait(1.7);
        var shown = driver.Show();
        Assert.Contains("revive/texts/score: " + score + "\n", shown);
        Assert.Contains("revive/texts/complete: " + 100 * progress / v.levelProgress.max + "%\n", shown);

        // The rewarded ad completes: the ball waits paused over the plate it fell from, its obstacles gone.
        Assert.True(driver.Tap("revive/buttons/action"));
        driver.Wait(2);
        Assert.Equal(State.PREPARE, controller.state);
        Assert.True(controller.IsPause());
        var plate = controller.character.currentPlate;
        Assert.Equal(plate.transform.position.x, controller.character.transform.position.x, 3);
        Assert.Equal(plate.transform.position.z, controller.character.transform.position.z, 3);
        Assert.Empty(plate.GetComponentsInChildren<Telretor.Application.Entities.Obstacle>());

        // The next touch goes on: it lands again and hops to the next plate, with the same level and score.
        PlayTests.Steer(driver, () => Landed() == fell + 1, seconds: 3);
        Assert.Equal(State.GAME, controller.state);
        Assert.False(controller.IsPause());
        Assert.Equal(0, controller.counter.values.level);
        Assert.Equal(progress + 2, controller.counter.values.levelProgress.progress);
        Assert.True(controller.counter.values.score.current > score);
        Assert.True(controller.controllers.songs.audioSource.isPlaying);

        // Lost again and closed: the finish screen shows the score and the best.
        Lose();
        driver.Wait(3.5);
        PlayTests.ToFinish(driver);
        Assert.Equal(State.FINISH, controller.state);
        shown = driver.Show();
        Assert.Contains("finish/texts/score: " + controller.counter.values.score.current + "\n", shown);
        Assert.Contains("finish/best/text: " + controller.counter.values.score.best + "\n", shown);
    }

    [Fact]
    public void SpikeHitLosesAfterAOneSecondWait()
    {
        Start();
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        // A spike on the third plate, set as the generator sets one; the ball lands on the second plate, then on the spike.
        var plate = controller.elements.plate.GetElements().OfType<Plate>().First(p => p.states.create && p.index == 2);
        var spike = controller.elements.obstacle.Create();
        Node_Misc.SetParent(spike, plate, decorations: false);
        Node_Position.SetPosition(spike, 1, 0, 0);
        PlayTests.Steer(driver, () => controller.character.currentPlate && Landed() == 1);
        PlayTests.Steer(driver, () => controller.character.gameOver, aside: spike.transform.position.x - plate.transform.position.x, seconds: 2);
        Assert.Equal(Character.FailType.Spike, controller.character.failType);
        Assert.Equal(State.GAME, controller.state);
        driver.Wait(0.9);
        Assert.Equal(State.GAME, controller.state);
        driver.Wait(0.2);
        Assert.Equal(State.LOSE, controller.state);
    }

    [Fact]
    public void OfflineLoseGoesToPromotionThenFinish()
    {
        Start(offline: true);
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        Lose();
        // Due on a fresh data folder: its close goes on to the menu after a lost level.
        Assert.Equal(State.PROMOTION, controller.state);
        var promotion = controller.screens.promotion;
        Assert.Equal(1, promotion.GetIndex());
        Assert.True(driver.Tap("promotion/buttons/complete"));
        driver.Wait(4);
        Assert.True(driver.Tap("promotion/buttons/close"));
        driver.Wait(2);
        Assert.Equal(State.MENU, controller.state);

        // Not due again today: the next lost level goes to the finish screen.
        driver.Tap("menu/buttons/start");
        driver.Wait(0.5);
        Lose();
        driver.Wait(1);
        Assert.Equal(State.FINISH, controller.state);

        // The day's index: the next day counts up and wraps after seven; two days away it starts over.
        foreach (var (hours, before, after) in new[] { (25, 3, 4), (25, 7, 1), (49, 5, 1) })
        {
            Storage.SetInt("promotion.time", Times.Now() - Times.Hours(hours));
            Storage.SetInt("promotion.index", before);
            promotion.OnShow();
            Assert.Equal(after, promotion.GetIndex());
        }
    }
}

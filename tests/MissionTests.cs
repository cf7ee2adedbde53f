// Missions, notifications and skin unlocks (issue 9), played through the host's scene.
using System;
using System.Linq;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Xunit;
using State = Telretor.Application.Controller.State;

public class MissionTests : GameTest
{
    // A value saved in the data folder before the game starts on it.
    void Saved(string key, int value)
    {
        // The data path is set to a data folder under dir, created if absent, before the value is
        // stored, so the value is in place in that folder before any later Start.
        UnityEngine.Application.persistentDataPath = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "data")).FullName;
        Storage.SetInt(key, value);
    }

    // A start with the daily promotion seen today, so that a completed level goes on to the popups and FINISH.
    void StartWithoutPromotion()
    {
        // The current time as the last promotion time marks today's promotion as already seen.
        Saved("promotion.time", Times.Now());
        Start();
    }

    // Starts the level from the menu or the finish screen and steers it to its end; calls watch every frame.
    void Play(string start, Action watch = null)
    {
        Assert.True(driver.Tap(start));
        driver.Wait(1);
        // The watch runs inside the done check, so it sees each frame Steer tests, up to the one
        // where the state turns COMPLETE.
        PlayTests.Steer(driver, () => { watch?.Invoke(); return controller.state == State.COMPLETE; });
        // Lifts the pointer Steer was holding before the wait for the end-of-level popups.
        driver.Release();
        Assert.Equal(State.COMPLETE, controller.state);
        // Gives the popups that follow COMPLETE time to appear before callers look at them.
        driver.Wait(3);
    }

    /// <summary>
    /// Reads the text the TMP_Text component renders, not a stored value.
    /// </summary>
    string Shown(Telretor.Entities.Text text) => text.GetComponent<TMPro.TMP_Text>().text;

    [Fact]
    public void MissionCompletedInAGameIsRewarded_NextStarts_SkipIsSaved()
    {
        StartWithoutPromotion();
        var missions = controller.controllers.mission;
        Assert.Equal(Mission.Kind.SCORE, missions.GetCurrentMission().kind);
        int goal = missions.GetCurrentMission().goal;
        bool notified = false;
        // The |= latches, so notified stays true once the mission notification was up in any
        // watched frame, even if it is gone by COMPLETE.
        Play("menu/buttons/start", () => notified |= controller.controllers.notifications.mission.states.create);
        Assert.True(notified);
        Assert.True(controller.counter.values.score.current >= goal);

        var popup = controller.popups.currency.mission;
        Assert.True(popup.states.create);
        int reward = missions.GetCurrentMission().reward, currency = controller.counter.values.currency;
        Assert.Equal("+" + reward, Shown(popup.texts.amount));
        // While the popup is still open, the currency in memory must already equal the stored
        // value.
        Assert.Equal(currency, Storage.GetInt("values.currency"));
        Assert.True(driver.Tap("currency/mission/buttons/close"));
        driver.Wait(2);
        Assert.Equal(State.FINISH, controller.state);
        // After the close the index has moved to 2 while only one mission counts as complete.
        Assert.Equal(2, missions.GetCurrentMissionIndex());
        Assert.Equal(1, missions.GetCompleteMissions());
        Assert.Equal(missions.GetCurrentMissionDescription(), Shown(controller.screens.finish.texts.mission));
        Assert.Equal("Collect 3 coins in one game", Shown(controller.screens.finish.texts.mission));

        // The skip changes the mission text at once, with no wait, and removes its own button;
        // after the restart the index is 3 but the complete count is still 1, so a skip is saved
        // without counting as a completion.
        Assert.True(driver.Tap("finish/buttons/skip"));
        Assert.Equal("Score 20 points in one game", Shown(controller.screens.finish.texts.mission));
        Assert.Null(driver.Find("finish/buttons/skip"));
        Start();
        Assert.Equal(3, controller.controllers.mission.GetCurrentMissionIndex());
        Assert.Equal(1, controller.controllers.mission.GetCompleteMissions());
    }

    [Fact]
    public void NewBestShowsScoreNotification_MissionOneHidesIt()
    {
        // A saved best of 8 is low enough for the level's score to pass it, so the score
        // notification must show.
        Saved("values.score.best", 8);
        StartWithoutPromotion();
        var n = controller.controllers.notifications;
        bool score = false, mission = false;
        Play("menu/buttons/start", () =>
        {
            // The two notifications may never be up in the same frame, and the score one must come
            // before any frame where the mission one was seen.
            Assert.False(n.score.states.create && n.mission.states.create);
            if (n.score.states.create) { Assert.False(mission); score = true; }
            mission |= n.mission.states.create;
        });
        Assert.True(score);
        Assert.True(mission);
        Assert.True(controller.counter.values.score.best > 8);
    }

    [Fact]
    public void MissionProgressCountsOnlyItsKindInGame_AndStartsOverAfterAShortGame()
    {
        Start();
        var missions = controller.controllers.mission;
        var mission = missions.GetCurrentMission();
        // Outside GAME, OnScore leaves progress at 0; once in GAME, currency does not count toward
        // a SCORE mission.
        missions.OnScore(50);
        Assert.Equal(0, mission.progress);
        controller.state = State.GAME;
        missions.OnCurrency(50);
        missions.OnScore(6);
        Assert.Equal((6, Mission.State.NORMAL), (mission.progress, mission.state));
        // OnFinish on an unmet mission puts its progress back to 0 and keeps the same mission.
        // Since 6 left it NORMAL and 6 + 6 = 12 completes it, its goal lies from 7 to 12; the next
        // OnFinish moves on to a CURRENCY mission and stores the index.
        missions.OnFinish();
        Assert.Equal(0, mission.progress);
        Assert.Same(mission, missions.GetCurrentMission());
        missions.OnScore(6);
        missions.OnScore(6);
        Assert.Equal(Mission.State.COMPLETE, mission.state);
        missions.OnFinish();
        Assert.Equal(Mission.Kind.CURRENCY, missions.GetCurrentMission().kind);
        Assert.Equal(1, Storage.GetInt("missions.index"));
        Assert.Equal(0, Storage.GetInt("missions.skipped"));
    }

    [Fact]
    public void PlateTextureUnlocksAfterThreeLevels()
    {
        // With the stage counter saved at 2, the level's end makes it wrap to 0: plate 7 unlocks
        // after 6, becomes the chosen plate and is stored under both keys checked below.
        Saved("values.stage.counter", 2);
        StartWithoutPromotion();
        var counter = controller.counter;
        Assert.Equal(6, counter.values.plateUnlockIndex);
        Play("menu/buttons/start");
        var popup = controller.popups.unlock.skin;
        Assert.True(popup.states.create);
        Assert.Equal("UNLOCK SKIN", Shown(popup.texts.title));
        Assert.Equal("2/8 Skins Fruit Unlocked", Shown(popup.texts.desc));
        Assert.Equal((7, 7, 0), (counter.values.plateUnlockIndex, counter.values.plateIndex, counter.values.stageCounter));
        Assert.Equal(7, Storage.GetInt("skin0.plate.7"));
        Assert.Equal(7, Storage.GetInt("values.plateIndex"));

        // Up to three closes, 2 seconds apart, step through whatever popups stand before FINISH.
        for (int i = 0; i < 3 && controller.state != State.FINISH; i++) { driver.Tap("buttons/close"); driver.Wait(2); }
        Assert.Equal(State.FINISH, controller.state);
        // The skin counter shows 3, matching the stages-left text of the popup its tap opens.
        Assert.Equal("3", Shown(counter.skin.states.stage.text));
        Assert.True(driver.Tap("counter/skin"));
        driver.Wait(1);
        Assert.Equal("NEW SKIN", Shown(popup.texts.title));
        Assert.Equal("3 stages left to unlock this Skin", Shown(popup.texts.desc));
    }

    [Fact]
    public void StageCounterUnlocksEveryStageMax_PlatesAndColoursWrap_LevelSaved()
    {
        Start();
        var counter = controller.counter;
        // OnStageCounter returns 1, 2, 0 in a cycle, so six calls wrap twice and unlock two
        // plates.
        Assert.Equal(new[] { 1, 2, 0, 1, 2, 0 }, Enumerable.Range(0, 6).Select(_ => counter.OnStageCounter()));
        // From plate 6 of 8: plates 7 and then 0 unlocked.
        Assert.Equal((0, 0), (counter.values.plateUnlockIndex, counter.values.plateIndex));
        Assert.Equal(new[] { 0, 6, 7 }, counter.GetUnlockPlateList(0).OrderBy(i => i));
        Assert.True(counter.IsPlateUnlock(8));
        Assert.False(counter.IsPlateUnlock(9));
        // A seventh call leaves the counter at 1 and saves it.
        counter.OnStageCounter();
        Assert.Equal(1, Storage.GetInt("values.stage.counter"));

        int schemes = controller.environment.GetSkin(ENVIRONMENT.COLOR).colorSchemes.Length;
        // Calls numbering schemes + 1 bring the counter round to 1, so it wraps at the scheme
        // count: with four schemes, five calls end on 1.
        for (int i = 0; i <= schemes; i++) counter.OnColorCounter();
        Assert.Equal(1, counter.values.colorCounter);

        // After OnLevel and a restart, the level, stage counter, plate index and colour counter
        // all come back from storage.
        counter.OnLevel();
        Start();
        var v = controller.counter.values;
        Assert.Equal((1, 1, 0, 1), (v.level, v.stageCounter, v.plateIndex, v.colorCounter));
    }
}

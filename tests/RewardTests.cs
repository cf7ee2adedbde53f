// Prize wheel, gift, social buttons, shop popup and currency popups (issue 7), as a player meets them.
using System;
using Telretor;
using Telretor.Application;
using Xunit;
using Type = Telretor.Application.Misc.DisplayWheel.Type;

/// <summary>
/// Player-facing checks of currency gains, each compared in memory and in storage, with Start used
/// as a restart to see what was saved.
/// </summary>
public class RewardTests : GameTest
{
    int Currency => controller.counter.values.currency;

    // How far the node strays sideways while the game runs for that long (a shake).
    public static double Shake(Driver driver, Node node, double seconds)
    {
        // most keeps the largest sideways distance from the node's local x at the start.
        double x = node.transform.localPosition.x, most = 0;
        // One frame per sixtieth of a second, so 0.5 seconds is 30 frames.
        for (int i = 0; i < seconds * 60; i++) { driver.Frame(); most = System.Math.Max(most, System.Math.Abs(node.transform.localPosition.x - x)); }
        return most;
    }

    [Fact]
    public void WheelFreeSpinPays_ThenCountdown_ThenSpinByAd()
    {
        Start();
        var button = controller.screens.menu.GetComponentInChildren<Telretor.Application.Misc.Buttons.Wheel>();
        Assert.True(button.stateEnable.states.create);
        var wheel = controller.screens.wheel;
        var sectors = wheel.wheel.sectors;
        // Sector i pays 10 × (i + 1), so the amount won names the sector: 30 means index 2.
        for (int i = 0; i < sectors.Length; i++) (sectors[i].type, sectors[i].amount) = (Type.CURRENCY, 10 * (i + 1));
        Assert.True(driver.Tap("menu/buttons/wheel"));
        driver.Wait(2);
        // While the free spin is open, the ad spin button is absent.
        Assert.Null(driver.Find("wheel/buttons/action2"));
        Assert.True(driver.Tap("wheel/buttons/action1"));
        driver.Wait(5);
        int won = Currency;
        Assert.True(controller.popups.currency.promotion.states.create);
        Assert.Equal("+" + won, controller.popups.currency.promotion.texts.amount.GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(won, Storage.GetInt("values.currency"));
        // The wheel stopped with the paid sector (sector i sits at i * 45 degrees) under the pointer.
        int index = won / 10 - 1;
        // IEEERemainder folds the angle into -180 to 180, so a stop at 359.5 or at 0.5 both pass;
        // for index 2, z plus 90 must sit near a multiple of 360.
        Assert.InRange(System.Math.IEEERemainder(wheel.wheel.transform.localEulerAngles.z + index * 45, 360), -1, 1);

        Assert.True(driver.Tap("promotion/buttons/close"));
        driver.Wait(3);
        // wheel.time lands about an hour ahead, so the countdown reads 59:xx or 60:00.
        Assert.InRange(Storage.GetInt("wheel.time") - Times.Now(), 3500, 3600);
        Assert.Matches("^(59:[0-5][0-9]|60:00)$", wheel.counter.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.Null(driver.Find("wheel/buttons/action1"));

        // All sectors turned to BALL, so the ad spin must change the chosen ball, not the
        // currency.
        foreach (var s in sectors) s.type = Type.BALL;
        Assert.Equal(2001, controller.controllers.store.GetCurrentIndex(Item.Type.BALL));
        Assert.True(driver.Tap("wheel/buttons/action2"));
        driver.Wait(6);
        Assert.True(controller.popups.unlock.random.states.create);
        Assert.NotEqual(2001, controller.controllers.store.GetCurrentIndex(Item.Type.BALL));
        Assert.Equal(won, Currency);

        Assert.True(driver.Tap("unlock/random/buttons/close"));
        driver.Wait(1);
        Assert.True(driver.Tap("wheel/buttons/close"));
        driver.Wait(1);
        Assert.Equal(Controller.State.MENU, controller.state);
        // Back in the menu, the wheel button shows its disabled state.
        Assert.True(button.stateDisable.states.create);
        Assert.False(button.stateEnable.states.create);

        // When the hour is up, the free spin comes back on the open wheel.
        Assert.True(driver.Tap("menu/buttons/wheel"));
        driver.Wait(2);
        // Setting wheel.time a second into the past makes the open wheel offer the free spin
        // again.
        Storage.SetInt("wheel.time", Times.Now() - 1);
        driver.Wait(1);
        Assert.True(wheel.buttons.action1.IsInteractable());
    }

    [Fact]
    public void GiftShakesBeforeItsTime_PaysAfter()
    {
        Start();
        var present = controller.screens.menu.GetComponentInChildren<Telretor.Application.Misc.Buttons.Present>();
        // The countdown starts between 04:00 and 05:59; an early tap shakes the gift by more than
        // 5 units in half a second and pays nothing.
        Assert.Matches("^0[45]:[0-5][0-9]$", present.text1.GetComponent<TMPro.TMP_Text>().text);
        Assert.True(driver.Tap("menu/buttons/present"));
        Assert.True(Shake(driver, present, 0.5) > 5);
        Assert.Equal(0, Currency);
        Assert.False(controller.popups.currency.present.states.create);

        // Moves the stored gift time six minutes back, past any shown countdown, then restarts.
        Storage.SetInt("present.time.current", Storage.GetInt("present.time.current") - Times.Minutes(6));
        Start();
        Assert.True(driver.Tap("menu/buttons/present"));
        driver.Wait(1);
        Assert.True(controller.popups.currency.present.states.create);
        Assert.Equal(50, Currency);
        Assert.Equal(50, Storage.GetInt("values.currency"));
        // The next gift, by the schedule: a quarter of an hour.
        Assert.Equal(Times.Minutes(15), Storage.GetInt("present.time.elapsed"));
        Assert.Equal(2, Storage.GetInt("present.index"));
    }

    [Fact]
    public void SocialButtonPaysOnlyOnce()
    {
        Start();
        // The mark is looked up again on each call, so checks after Start read the restarted menu.
        Func<Node> mark = () => controller.screens.menu.transform.Find("buttons/facebook").GetComponent<Telretor.Application.Misc.Buttons.Social>().background;
        Assert.True(mark().states.create);
        // A quick second tap, before the mark has faded out, pays nothing more.
        Assert.True(driver.Tap("menu/buttons/facebook"));
        // The second tap comes at once, with no wait in between.
        Assert.True(driver.Tap("menu/buttons/facebook"));
        driver.Wait(1.5);
        Assert.Equal(50, Currency);
        Assert.True(controller.popups.currency.promotion.states.create);
        Assert.False(mark().states.create);
        Assert.True(driver.Tap("promotion/buttons/close"));
        driver.Wait(1);

        // A later tap pays nothing and shows no popup, and after a restart the mark stays gone.
        Assert.True(driver.Tap("menu/buttons/facebook"));
        driver.Wait(1.5);
        Assert.Equal(50, Currency);
        Assert.False(controller.popups.currency.promotion.states.create);
        Start();
        Assert.False(mark().states.create);
        Assert.Equal(50, Currency);
    }

    [Fact]
    public void ShopPurchaseAnsweredUnpaid_VideoPays50AndIsSaved()
    {
        Start();
        Assert.True(driver.Tap("counter/currency"));
        driver.Wait(1.5);
        Assert.True(controller.popups.shop.states.create);
        // Tapping the $0.99 item shows the process popup, which is gone within two more seconds
        // and leaves currency at 0.
        Assert.Equal("$0.99", controller.popups.shop.element2.GetComponentInChildren<TMPro.TMP_Text>().text);
        Assert.True(driver.Tap("shop/element2"));
        driver.Wait(1);
        Assert.True(controller.popups.process.states.create);
        driver.Wait(2);
        Assert.False(controller.popups.process.states.create);
        Assert.Equal(0, Currency);

        // The fifth element pays 50, and a restart keeps it.
        Assert.True(driver.Tap("shop/element5"));
        driver.Wait(1.5);
        Assert.True(controller.popups.currency.promotion.states.create);
        Assert.Equal(50, Currency);
        Start();
        Assert.Equal(50, Currency);
    }
}

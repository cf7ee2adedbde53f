// Issue 6: the store screen bought from and selected in as a player does, and ControllerStore's count and index rules.
using System.Collections.Generic;
using System.Linq;
using Telretor.Application;
using Telretor.Application.Misc;
using Xunit;

/// <summary>
/// Drives the store screen with taps, checking buying with currency, the refusal of items that cost
/// too much, selection, sounds, and that all of these persist after Start. It also calls
/// ControllerStore directly to test its counts of owned and locked items by type and category, its
/// current index, and its random index draws. Ball looks up a ball item by index, and TapItem taps
/// a visible store element by item index.
/// </summary>
public class StoreTests : GameTest
{
    ControllerStore store => controller.controllers.store;
    Item Ball(int index) => store.GetItemByIndex(Item.Type.BALL, index);

    bool TapItem(int index)
    {
        // Only elements currently on screen are searched, so TapItem returns false for an item
        // that is not displayed.
        var element = driver.Buttons().OfType<DisplayStoreElement>().FirstOrDefault(e => e.item.index == index);
        return element != null && driver.Tap(Driver.PathOf(element.transform));
    }

    [Fact]
    public void BuyWithCurrency_TooDearStaysLocked_SelectAndKeepAfterRestart()
    {
        Start();
        // Saving the 150 currency lets the later restart check the balance left after buying.
        controller.counter.OnCurrency(150);
        controller.counter.Save();
        Assert.True(driver.Tap("controller/screens/menu/buttons/store"));
        driver.Wait(1);
        Assert.Equal(Controller.State.STORE, controller.state);

        // 2004 costs more than 150, so the tap leaves it locked, keeps the balance and opens no
        // unlock popup.
        Assert.True(TapItem(2004));
        driver.Wait(1);
        Assert.Equal(Item.State.LOCKED, Ball(2004).state);
        Assert.Equal(150, controller.counter.values.currency);
        Assert.DoesNotContain("unlock.index", driver.Show());

        Assert.True(TapItem(2003));
        driver.Wait(2);
        // 2003 costs 100 here: 150 - 100 = 50. Buying it opens an unlock popup, which must be
        // closed before the selection is checked.
        Assert.Equal(50, controller.counter.values.currency);
        Assert.True(driver.Tap("controller/popups/unlock/index/buttons/close"));
        driver.Wait(1);
        Assert.Equal(Item.State.SELECTED, Ball(2003).state);
        // Selecting 2003 demotes the previous selection 2001 to NORMAL.
        Assert.Equal(Item.State.NORMAL, Ball(2001).state);

        // Tapping the already selected item returns to the menu and puts 2003 into the
        // environment's ball index.
        Assert.True(TapItem(2003));
        driver.Wait(2);
        Assert.Equal(Controller.State.MENU, controller.state);
        Assert.Equal(2003, controller.environment.index.ball);

        Start();
        Assert.Equal(Item.State.SELECTED, Ball(2003).state);
        Assert.Equal(Item.State.LOCKED, Ball(2004).state);
        Assert.Equal(50, controller.counter.values.currency);
        Assert.Equal(2003, controller.environment.index.ball);
    }

    [Fact]
    public void StoreSoundsPlayWithSoundOnAndNotWhenSwitchedOff()
    {
        Start();
        driver.Tap("controller/screens/menu/buttons/store");
        driver.Wait(1);
        Assert.True(TapItem(2002));
        // "sounds playing" names the clip started by the tap: "selected" for a selectable item and
        // "error" for a locked one.
        Assert.Equal("selected", Label("sounds playing"));
        driver.Wait(1.5);
        Assert.True(TapItem(2004));
        Assert.Equal("error", Label("sounds playing"));

        Assert.True(driver.Tap("store/buttons/close"));
        driver.Wait(1.5);
        Assert.True(driver.Tap("menu/buttons/more"));
        driver.Wait(1.5);
        // Turning sound off in settings leaves the same two taps silent.
        Assert.True(driver.Tap("more/buttons/sound"));
        Assert.True(driver.Tap("more/buttons/close"));
        driver.Wait(1.5);
        driver.Tap("controller/screens/menu/buttons/store");
        driver.Wait(1);
        Assert.True(TapItem(2001));
        Assert.True(TapItem(2004));
        Assert.Equal("", Label("sounds playing"));
    }

    [Fact]
    public void CountsOwnedAndLockedByTypeAndCategory()
    {
        Start();
        // Owned and locked counts add up to the total for each filter: 2 + 15 = 17 balls, and 2 +
        // 5 = 7 currency balls.
        Assert.Equal(17, store.GetItemsCount(Item.Type.BALL));
        Assert.Equal(2, store.GetItemsCount(Item.Type.BALL, true));
        Assert.Equal(15, store.GetItemsCount(Item.Type.BALL, false));
        Assert.Equal(7, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY));
        Assert.Equal(2, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, true));
        Assert.Equal(5, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, false));
        Assert.Equal(0, store.GetItemsCount(Item.Type.BALL, Item.Category.VIDEO, true));
        Assert.Equal(2, store.GetItemsCount(Item.Type.PLATE, true));
        Assert.Equal(2, store.GetItemsCount(Item.Type.PLATE, false));
        Assert.Equal(2, store.GetItemsCount(Item.Type.SONG, true));
        Assert.Equal(2, store.GetItemsCount(Item.Type.SONG, false));

        // Unlocking one currency ball and one video ball raises owned balls from 2 to 4; currency
        // owned goes from 2 to 3, currency locked from 5 to 4, and video owned from 0 to 1, while
        // plates are unchanged.
        Ball(2003).ChangeState(controller, Item.State.NORMAL);
        Ball(2040).ChangeState(controller, Item.State.NORMAL);
        Assert.Equal(4, store.GetItemsCount(Item.Type.BALL, true));
        Assert.Equal(3, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, true));
        Assert.Equal(4, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, false));
        Assert.Equal(1, store.GetItemsCount(Item.Type.BALL, Item.Category.VIDEO, true));
        Assert.Equal(2, store.GetItemsCount(Item.Type.PLATE, true));

        // The state changes are persisted, so the counts survive Start.
        Start();
        Assert.Equal(4, store.GetItemsCount(Item.Type.BALL, true));
        Assert.Equal(Item.State.NORMAL, Ball(2040).state);
    }

    [Fact]
    public void CurrentIndexIsTheSelection_RandomIndexDrawsOwnedOrLockedUnlockables()
    {
        Start();
        // The current index is the selected item: 2001 for balls, 2002 for plates and 0 for songs.
        // The environment's ball index is a separate value, 2002 here.
        Assert.Equal(2001, store.GetCurrentIndex(Item.Type.BALL));
        Assert.Equal(2002, store.GetCurrentIndex(Item.Type.PLATE));
        Assert.Equal(0, store.GetCurrentIndex(Item.Type.SONG));
        Assert.Equal(2002, controller.environment.index.ball);

        var locked = new HashSet<int> { 2003, 2004, 2005, 2006, 2007, 2030, 2031 };
        // Locked ball draws come only from these seven indices, and 200 draws are expected to hit
        // each of them.
        var drawn = Enumerable.Range(0, 200).Select(_ => store.GetRandomIndex(Item.Type.BALL, false)).ToHashSet();
        Assert.True(drawn.SetEquals(locked));
        // With the extra true argument a single call gives a set value: 2003 for balls, 2004 for
        // plates and 2040 for video balls.
        Assert.Equal(2003, store.GetRandomIndex(Item.Type.BALL, false, true));
        Assert.Equal(2004, store.GetRandomIndex(Item.Type.PLATE, false, true));
        Assert.Equal(2040, store.GetRandomIndex(Item.Type.BALL, Item.Category.VIDEO, false, true));
        Assert.Equal(2, store.GetRandomIndex(Item.Type.SONG, Item.Category.CURRENCY, false));
        // Locked video ball draws give only 2040 and 2041.
        Assert.Equal(new HashSet<int> { 2040, 2041 }, Enumerable.Range(0, 100).Select(_ => store.GetRandomIndex(Item.Type.BALL, Item.Category.VIDEO, false)).ToHashSet());

        Ball(2003).ChangeState(controller, Item.State.NORMAL);
        Assert.Equal(2002, store.GetRandomIndex(Item.Type.BALL, true, true));
        // Once 2003 is owned, repeated UpdateIndexes calls put only 2002 or 2003 into the
        // environment's ball index.
        var balls = Enumerable.Range(0, 100).Select(_ => { controller.environment.UpdateIndexes(); return controller.environment.index.ball; }).ToHashSet();
        Assert.Equal(new HashSet<int> { 2002, 2003 }, balls);

        // Selecting 2003 makes it the current index and demotes 2001, and UpdateIndexes then sets
        // the environment's ball to 2003.
        Ball(2003).ChangeState(controller, Item.State.SELECTED);
        Assert.Equal(2003, store.GetCurrentIndex(Item.Type.BALL));
        Assert.Equal(Item.State.NORMAL, Ball(2001).state);
        controller.environment.UpdateIndexes();
        Assert.Equal(2003, controller.environment.index.ball);
    }
}

// Issue 3: the game starts to its menu, and the menu's store, more and wheel screens come back to it.
using Telretor;
using Xunit;
using State = Telretor.Application.Controller.State;

/// <summary>
/// Each check goes through the driver and reads its shown text, where every entry is a path, a
/// colon, a space and a value ended by a newline, so a match on the trailing newline pins the whole
/// value.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartsToMenuAndItsScreensComeBack()
    {
        Start();
        // State and p are compared as one pair, so a leftover p after start fails here too.
        Assert.Equal((State.MENU, State.NONE), (controller.state, controller.p));
        Assert.Contains("menu/score/text: 0\n", driver.Show());

        // Saved best score and currency show after a restart.
        Storage.SetInt("values.score.best", 42);
        Storage.SetInt("values.currency", 17);
        Storage.Save();
        Start();
        var shown = driver.Show();
        Assert.Equal(State.MENU, controller.state);
        Assert.Contains("screens: menu\n", shown);
        Assert.Contains("menu/song/text: " + controller.controllers.songs.GetCurrentLevel().title + "\n", shown);
        Assert.Contains("menu/score/text: 42\n", shown);
        Assert.Contains("counter/texts/currency: 17\n", shown);

        // Each screen opens and closes in turn, and after every close both state and p must be
        // MENU and NONE again.
        foreach (var (name, state) in new[] { ("store", State.STORE), ("more", State.MORE), ("wheel", State.WHEEL) })
        {
            Assert.True(driver.Tap("menu/buttons/" + name), name);
            driver.Wait(1);
            Assert.Equal(state, controller.state);
            Assert.Contains("screens: " + name + "\n", driver.Show());
            Assert.True(driver.Tap(name + "/buttons/close"), name);
            driver.Wait(1);
            Assert.Equal((State.MENU, State.NONE), (controller.state, controller.p));
            Assert.Contains("screens: menu\n", driver.Show());
        }
    }
}

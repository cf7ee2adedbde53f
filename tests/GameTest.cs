// Base of the game tests: a fresh data folder, and the scene built and started the way the host does it.
using System;
using System.IO;
using System.Linq;
using Telretor;
using Telretor.Application;
using Telretor.Audio;
using Telretor.Platform;

public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "telretor-tests", Guid.NewGuid().ToString("N"));
    protected Driver driver;

    protected Controller controller => driver.controller;

    // What `show` prints after "path:" (a visible text, the popups that are up, the sounds playing).
    protected string Label(string path) => driver.Show().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(path + ":")).Select(l => l.Substring(path.Length + 1).Trim()).FirstOrDefault();

    // A new start of the app on the same data folder: the saved states are read again, as a new process reads them.
    protected Driver Start(bool offline = false, string server = null)
    {
        var built = Scene.Build(Path.Combine(dir, "data"), offline, server);
        Music.state = (Music.State)Storage.GetInt("states.music");
        Sound.state = (Sound.State)Storage.GetInt("states.sound");
        Ad.state = (Ad.State)Storage.GetInt("states.ad");
        Vibration.state = (Vibration.State)Storage.GetInt("states.vibration");
        driver = new Driver(built);
        driver.Wait(3);
        return driver;
    }

    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
}

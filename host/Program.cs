// The start: builds the scene and feeds it the commands read from a file or from standard input.
using System;
using System.Globalization;
using System.IO;

public static class Program
{
    const string Usage = "usage: host [commands-file] [--data DIR] [--server DIR] [--offline]\n"
        + "commands: wait S | tap PATH | hold X | move X | release | show | quit";

    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data"), server = null, file = null;
        bool offline = false;
        // A flag consumes the argument after it. Any other argument becomes the commands file,
        // with a later one replacing an earlier one. Without --data, the data directory is "data"
        // under the working directory.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": data = args[++i]; break;
                case "--server": server = args[++i]; break;
                case "--offline": offline = true; break;
                case "--help": case "-h": Console.WriteLine(Usage); return 0;
                default: file = args[i]; break;
            }
        }

        var driver = Driver.Start(data, offline, server);
        var input = file == null ? Console.In : File.OpenText(file);
        for (string line; (line = input.ReadLine()) != null;)
        {
            // Splits only at the first space, so a path argument keeps any spaces after it. Blank
            // lines and lines starting with '#' are skipped.
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            // Invariant culture, so "0.5" parses with a dot whatever the system locale.
            double Number() => double.Parse(arg, CultureInfo.InvariantCulture);
            // An exception from one command is printed and reading continues with the next line.
            // Reaching the end of input also returns 0.
            try
            {
                switch (parts[0])
                {
                    case "wait": driver.Wait(Number()); break;
                    case "tap": Console.WriteLine(driver.Tap(arg) ? "tapped " + arg : "no button to tap at " + arg); break;
                    case "hold": driver.Hold(Number()); break;
                    case "move": driver.Move(Number()); break;
                    case "release": driver.Release(); break;
                    case "show": Console.Write(driver.Show()); break;
                    case "quit": return 0;
                    default: Console.WriteLine("unknown command: " + line + "\n" + Usage); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"error in '{line}': {e}");
            }
        }
        return 0;
    }
}

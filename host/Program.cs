// The start: `dotnet run --project host [-- SCENE [LEVEL]]` runs the MainMenu scene, or another,
// and reads commands from standard input, one a line, printing the screen after each.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "MainMenu";
        int? level = args.Length > 1 ? int.Parse(args[1]) : null;
        string save = Environment.GetEnvironmentVariable("SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        string data = Environment.GetEnvironmentVariable("DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
        var driver = new Driver(save, data, scene, level);
        driver.Frames(1f);
        Console.WriteLine(driver.Screen());
        for (string line; !driver.Quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(driver.Run(line));
        }
        return 0;
    }
}

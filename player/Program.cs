// The start: `dotnet run --project player -- [--data DIR] [--seed N]`, then one command a line on standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "badminton");
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        var player = new Player();
        player.Start(Path.GetFullPath(data), seed);
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            string output = player.Execute(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        return 0;
    }
}

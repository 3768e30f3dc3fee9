// dotnet run --project host [-- --seed N --data DIR --scene NAME]: starts the game at its menu (or
// at NAME) and takes a player's commands, one a line, from standard input.
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        int seed = 1;
        string data = Path.Combine(Path.GetTempPath(), "typing-game-data");
        string scene = "Test_Menu";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--data": data = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        using (var session = new Session(seed, data))
        {
            session.Start(scene);
            string line;
            while (!session.Quit && (line = Console.ReadLine()) != null)
                session.Execute(line);
        }
        return 0;
    }
}

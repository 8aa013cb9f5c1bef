// The start: runs the game's server stand-in on loopback (unless --server names one), points the game
// at it through PlayerPrefs "api_url", opens the "login" scene and reads commands from standard input.
//   dotnet run --project example -- [--state accounts.json] [--server http://127.0.0.1:PORT/v1/]
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = null, state = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--state") state = args[i + 1];
            }
            if (server == null)
            {
                server = new GameServer.Server(state).Url;
                Console.WriteLine("Game server stand-in on " + server);
            }
            var host = new Host(server);
            string line;
            while ((line = Console.ReadLine()) != null && host.Do(line)) { }
            return 0;
        }
    }
}

// The host: starts the game in a save folder and reads the player's typed commands, one a line.
using System;

namespace KingdomHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = new Host(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line))
                {
                    return 0;
                }
            }
            host.Quit();
            return 0;
        }
    }
}

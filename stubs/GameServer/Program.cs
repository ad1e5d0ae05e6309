// Stand-in for the game's server: serves a world file on a loopback port until killed.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Usage: GameServer PORT WORLD.json
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: GameServer PORT WORLD.json");
                return 2;
            }
            WorldServer server = new WorldServer(File.ReadAllText(args[1]));
            server.Start(int.Parse(args[0]));
            Console.WriteLine("listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

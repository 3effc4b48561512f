/*
 * Drives a maze game from the console. It reads two overview text files and passes their text,
 * with a settings file name, to the shared Game instance. It then generates a maze from a fixed
 * seed and prints the start and finish tiles. Each level then runs Start, Solve and MoveToFinish
 * until Running turns false, and a loop with no exit keeps starting new levels.
 */
using System;
using Core;

namespace Interface
{
    class Program
    {
        private static Game game;
        
        /// <summary>
        /// Entry point of the program.
        /// </summary>
        /// <param name="args">Unused command-line arguments.</param>
        static void Main(string[] args)
        {
            game = Game.GetInstance();
            // Registered before any other Game call, so the logger is set for all of them.
            game.RegisterLogger(Console.WriteLine);

            string level = "";

            // FileMode.Open throws if the file is missing; the relative name resolves against the
            // working directory.
            using (System.IO.FileStream fs = new System.IO.FileStream("leveloverview.txt", System.IO.FileMode.Open))
            using (System.IO.StreamReader reader = new System.IO.StreamReader(fs))
            {
                level = reader.ReadToEnd();
            }

            string upgrade = "";

            using(System.IO.FileStream fs = new System.IO.FileStream("upgradeoverview.txt", System.IO.FileMode.Open) )
            using(System.IO.StreamReader reader = new System.IO.StreamReader(fs))
            {
                upgrade = reader.ReadToEnd();
            }

            game.Initialize("settings2.bin", level, upgrade);
            game.SetGameMode(GameMode.Manual); 
            // With this seed and maze type fixed, Generate gets the same input on every run.
            game.Generate(597725839, MazeType.DFS);

            foreach (var t in game.GetTiles())
            {
                if (t.GetTileType() == TileType.Start)
                {
                    // Each line is "s" for start or "f" for finish, then the tile's location text.
                    Console.WriteLine("s " + t.GetLocation());
                }
                else if (t.GetTileType() == TileType.Finish)
                {
                    Console.WriteLine("f " + t.GetLocation());
                }
            }

            game.Start();
            
            
            game.Solve();
             
            game.GetCurrentScore().GetTotalScore();
            
            while(game.Running){
                game.MoveToFinish();
            }
            
            while (true)
            {
                // Called with 15 and 10 before each further round; this loop ends only when the
                // process does.
                game.ContinueLevel(15,10);
                Console.WriteLine(game.GetSize());
                game.Start();
                game.Solve();
                while (game.Running)
                {
                    game.MoveToFinish();
                }
            }
        }
    }
}

/*
 * Runs a grid maze game through one shared Game instance. Initialize reads the size, the points
 * for each level and the upgrade count, Generate seeds the random source and builds level one, and
 * ContinueLevel builds each later level. Carve records each cell's parent so Solve can trace the
 * route back from the finish, and MoveToFinish then walks that route until the level is scored.
 */
namespace Core
{
    public enum GameMode { Manual }
    public enum MazeType { DFS }
    public enum TileType { Wall, Floor, Start, Finish }

    public class Tile(TileType type, (int, int) location)
    {
        public TileType GetTileType() => type;
        public (int, int) GetLocation() => location;
    }

    public class Score
    {
        internal int Total;
        public int GetTotalScore() => Total;
    }

    public class Game
    {
        private static Game instance;
        private Action<string> logger;
        private GameMode mode;
        private Random random;
        /// <summary>
        /// Points for each level, indexed by level minus one; levels past the end reuse the last
        /// entry.
        /// </summary>
        private int[] points;
        /// <summary>
        /// upgrades counts the non-empty upgrade lines; each one adds an extra step to every move.
        /// </summary>
        private int upgrades, level, width, height;
        private Dictionary<(int, int), TileType> tiles;
        private Dictionary<(int, int), (int, int)> reachedFrom;
        private (int X, int Y) start, finish;
        private List<(int, int)> route;
        private Score score = new();

        public bool Running { get; private set; }

        public static Game GetInstance() => instance ??= new Game();
        public void RegisterLogger(Action<string> logger) => this.logger = logger;
        public void SetGameMode(GameMode mode) => this.mode = mode;
        public Score GetCurrentScore() => score;
        public (int, int) GetSize() => (width, height);

        public IEnumerable<Tile> GetTiles() => tiles.Select(tile => new Tile(tile.Value, tile.Key));

        public void Initialize(string settingsFile, string levelOverview, string upgradeOverview)
        {
            var settings = File.ReadAllBytes(settingsFile);
            (width, height) = (settings[0], settings[1]);
            points = levelOverview.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            upgrades = upgradeOverview.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public void Generate(int seed, MazeType type)
        {
            random = new Random(seed);
            ContinueLevel(width, height);
        }

        public void ContinueLevel(int width, int height)
        {
            (this.width, this.height, level) = (width, height, level + 1);
            // Cells sit at odd coordinates and walls at even ones, so w by h cells need a (2w+1)
            // by (2h+1) grid; for example, 5 by 4 cells give 11 by 9 tiles.
            tiles = (from x in Enumerable.Range(0, 2 * width + 1)
                     from y in Enumerable.Range(0, 2 * height + 1)
                     select (x, y)).ToDictionary(tile => tile, tile => TileType.Wall);
            reachedFrom = new();
            // Picks a random cell, which always has odd coordinates.
            start = (2 * random.Next(width) + 1, 2 * random.Next(height) + 1);
            Carve(start);
            tiles[start] = TileType.Start;
            // finish holds the last cell that Carve reached.
            tiles[finish] = TileType.Finish;
        }

        public void Start()
        {
            Running = true;
            logger($"Level {level} started in {mode} mode");
        }

        // A DFS maze is a tree: follow the cells back from the finish.
        public void Solve()
        {
            route = [finish];
            while (route[0] != start)
            {
                // Every carved cell except start has a parent entry, so prepending parents ends at
                // start.
                route.Insert(0, reachedFrom[route[0]]);
            }
        }

        public void MoveToFinish()
        {
            // Moves 1 + upgrades steps but keeps the last entry; with one upgrade, [s,a,b,c,f]
            // becomes [b,c,f] and then [f]. Solve must run first.
            route.RemoveRange(0, Math.Min(1 + upgrades, route.Count - 1));
            logger("Robot at " + route[0]);
            if (route[0] == finish)
            {
                Running = false;
                // For example, level 3 with points [10, 20] uses points[1].
                score.Total += points[Math.Min(level, points.Length) - 1];
                logger($"Level {level} finished, score {score.Total}");
            }
        }

        private void Carve((int X, int Y) cell)
        {
            tiles[cell] = TileType.Floor;
            finish = cell;
            // Ordering the four directions by the seeded Random makes the same seed give the same
            // maze.
            foreach (var (dx, dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) }.OrderBy(d => random.Next()))
            {
                var next = (cell.X + 2 * dx, cell.Y + 2 * dy);
                // Positions off the grid have no key, and a Floor target has already been carved,
                // so both are skipped.
                if (tiles.TryGetValue(next, out var type) && type == TileType.Wall)
                {
                    // Opens the wall tile between the two cells.
                    tiles[(cell.X + dx, cell.Y + dy)] = TileType.Floor;
                    reachedFrom[next] = cell;
                    Carve(next);
                }
            }
        }
    }
}

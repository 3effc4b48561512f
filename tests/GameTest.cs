/*
 * Plays three seeded levels with one upgrade, and checks the grid size, the final move, the score
 * and the last level's size and log; the number of failed checks becomes the exit code.
 */
#:project ../src/Interface.csproj
using Core;

List<string> log = [];
var game = Game.GetInstance();
game.RegisterLogger(log.Add);
game.Initialize("src/settings2.bin", "10\n20", "Wheels");
game.SetGameMode(GameMode.Manual);
game.Generate(1, MazeType.DFS);
// Later levels build a new dictionary, so this list keeps level 1's tiles.
var tiles = game.GetTiles().ToList();
for (int level = 1; level <= 3; level++)
{
    if (level > 1)
    {
        game.ContinueLevel(5, 4);
    }
    game.Start();
    game.Solve();
    while (game.Running)
    {
        game.MoveToFinish();
    }
}
// The expected score of 50 is 10 + 20 + 20, since level 3 reuses the last points entry.
int failed = new[]
{
    tiles.Count == 17 * 13 && tiles.Count(t => t.GetTileType() == TileType.Start) == 1,
    log[log.IndexOf("Level 1 finished, score 10") - 1] == "Robot at " + tiles.Single(t => t.GetTileType() == TileType.Finish).GetLocation(),
    game.GetCurrentScore().GetTotalScore() == 50,
    game.GetSize() == (5, 4) && log.Contains("Level 3 started in Manual mode"),
}.Count(ok => !ok);
Console.WriteLine($"{4 - failed} passed, {failed} failed");
return failed;

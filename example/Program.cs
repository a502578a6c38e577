// The start: one line of standard input is one frame; after each frame, one line tells what the frame left.
Game game = new Game();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(game.Frame(line));
}

// The start: does Unity's part for the game. It loads scene 0 and plays typed lines of w, a, s
// and d (an empty line waits 1 s), printing the board after each line, until the input ends.
using System;

Scenes.Start(0);
Console.WriteLine(Scenes.Board());
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Scenes.Play(line);
    Console.WriteLine(Scenes.Board());
}

using System;
using System.Linq;

// The start: Unity's part. Builds the scene, prints it, then runs one command a line from standard
// input (click NAME, wait SECONDS) and prints what it changed.
var game = new Game(args.Contains("--edit"));
game.Frame().ForEach(Console.WriteLine);
string command;
while ((command = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + command);
    game.Run(command).ForEach(Console.WriteLine);
}

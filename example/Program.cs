/*
 * Prints the first status, then answers each line until quit or end of input.
 */
using System;

Console.WriteLine(Game.Begin());
string line;
while (!Game.quit && (line = Console.ReadLine()) != null) {
    Console.WriteLine(Game.Run(line));
}

// The start: `dotnet run --project Sandbox` builds the scene 沙盒 and reads the player's
// commands from standard input, one a line, printing the screen after each.
using System;

namespace Sandbox
{
    public static class Program
    {
        public static void Main()
        {
            var game = new Game();
            Console.Write(Game.Help + game.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(game.Command(line));
            }
        }
    }
}

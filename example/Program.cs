using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game and reads commands, one a line, from standard input. The first argument is the
    /// folder for the save file (by default ./saves), so a later run goes on from an earlier one.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(args.Length > 0 ? args[0] : "saves", Console.Out);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith('#')) continue;
                Console.WriteLine($"> {line.Trim()}");
                host.Run(line);
            }

            if (!host.Quit) Application.Quit();
        }
    }
}

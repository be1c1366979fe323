/*
 * Boots the game, prints the command help, then echoes each command's captured output until
 * "quit". If input ends first, it sends "quit" itself so the quit event is still raised.
 */
using System;

namespace MergeExample
{
    public static class Program
    {
        public static void Main()
        {
            Host.Boot();

            Console.WriteLine("Merge robots, defend the base. Screen 1080 x 1920, y up; the map is the upper half.");
            Console.WriteLine("Commands: wait S | click X Y | drag X1 Y1 X2 Y2 | press NAME | key K | show | quit");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(Host.Execute(line));

                if (line.Trim() == "quit")
                {
                    return;
                }
            }

            Console.Write(Host.Execute("quit"));
        }
    }
}

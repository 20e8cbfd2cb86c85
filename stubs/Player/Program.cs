/*
 * Stand-in for the Unity player on the device: starts the game with the settings from the
 * environment and takes one command a line from standard input until quit or the end of input.
 */
using System;

namespace OneLinePlayer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var session = Session.Start(
                Environment.GetEnvironmentVariable("UNITY_PREFS"),
                Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE") ?? "English",
                Environment.GetEnvironmentVariable("UNITY_NETWORK") != "off");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                session.Execute(line);
                if (line.Trim() == "quit")
                {
                    break;
                }
            }
        }
    }
}

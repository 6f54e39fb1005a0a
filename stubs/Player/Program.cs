// Stands in for the Unity player (the start): builds the boot scene, runs a frame for each line of standard input with the touch it gives, and prints the game's log.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Each line is one frame: "began X Y", "moved X Y" or "ended X Y" feeds that touch, an empty line none.
        /// </summary>
        public static void Main()
        {
            EngineHost.ThrowExceptions = false;
            BootScene.Load();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                {
                    var phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), parts[0], true);
                    var x = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    var y = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    EngineHost.Touch(phase, new Vector2(x, y));
                }
                EngineHost.Step();
            }

            EngineHost.Quit();
        }
    }
}

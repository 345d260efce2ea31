/*
 * The start: does Unity's part for build scene 0 and runs the frame loop. It prints the game's log,
 * every game status change and every scene load; each line of standard input names a button to tap,
 * or, as "field=text", types the text into the input field of that name and ends the edit.
 * It ends at the end of input or when the game quits.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZalvaFen.Managers;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            EngineHost.Logged += text => Console.WriteLine("log: " + text);
            EngineHost.SceneLoaded += name => Console.WriteLine("scene: " + name);
            GameStatusData.Instance.responseGameStatus += (status, time) => Console.WriteLine("status: " + status);
            SceneZero.Register();
            SceneManager.LoadScene(0);
            RunRealTime(3f);

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                var typed = line.Split('=', 2);
                if (typed.Length == 2) Console.WriteLine(SceneZero.Type(typed[0].Trim(), typed[1]) ? "typed: " + line : "no field: " + line);
                else Console.WriteLine(SceneZero.Tap(line) ? "tap: " + line : "no button: " + line);
                RunRealTime(3f);
            }
        }

        /// <summary>Frames at the device's pace, so that downloads have their real time.</summary>
        private static void RunRealTime(float seconds)
        {
            for (var frame = 0; frame < seconds * 60 && !EngineHost.QuitRequested; frame++)
            {
                EngineHost.Frame(1f / 60f);
                Thread.Sleep(16);
            }
        }
    }
}

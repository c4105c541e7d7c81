// The phone's part, a stand-in for the person and the device: it loads the app, launches its
// MainLauncher activity on `launch`, and turns each typed line into the phone's events on the
// Android stand-in (stubs/). The commands are listed in the README.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Telephony;
using StandIn;

namespace Example
{
    public static class Program
    {
        static readonly Assembly App = Assembly.Load("Mobile_Tower_CellID_Tracker");

        public static void Main()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                try
                {
                    Run(line);
                    Phone.RunQueue();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
            // The screens' polling threads would keep the process alive.
            Environment.Exit(0);
        }

        public static void Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            var rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "launch": Phone.Launch(App); break;
                case "show": Console.Write(Phone.Describe()); break;
                case "tap": Phone.Tap(rest); break;
                case "type": Phone.Type(words[1], rest.Substring(words[1].Length).Trim()); break;
                case "press": Phone.Press(rest); break;
                case "allow": Phone.Answer(true); break;
                case "deny": Phone.Answer(false); break;
                case "back": Phone.Back(); break;
                case "pick": Phone.Pick(rest == "cancel" ? null : rest); break;
                case "wait": Phone.Wait(double.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "gps": Phone.GpsOn = rest == "on"; break;
                case "sim": Phone.SimState = rest == "ready" ? SimState.Ready : rest == "absent" ? SimState.Absent : SimState.Unknown; break;
                case "api": Phone.Api = (BuildVersionCodes)int.Parse(rest); break;
                case "cells": Phone.Cells = rest.Split(';').Where(e => e.Trim() != "").Select(Cell).ToList(); break;
                case "quit": Environment.Exit(0); break;
                default: throw new ArgumentException($"unknown command '{words[0]}'");
            }
        }

        /// <summary>TYPE MCC MNC AREA CID ASU [n], n for a neighbour (not registered).</summary>
        static CellInfo Cell(string entry)
        {
            var w = entry.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length < 6)
                throw new ArgumentException($"'{entry.Trim()}': a cell is TYPE MCC MNC AREA CID ASU [n]");
            return Phone.Cell(w[0], w[1], w[2], int.Parse(w[3]), long.Parse(w[4]), int.Parse(w[5]), w.Length < 7 || w[6] != "n");
        }
    }
}

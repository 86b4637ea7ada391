using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Debugging;
using Microsoft.Xna.Framework;
using Xunit;

// Commands, the console streams and the task runtime are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a game as Program does, with input on standard input.
    /// </summary>
    static class Play
    {
        class DebugLines : TraceListener
        {
            public List<string> Lines = new List<string>();

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                lock (Lines)
                    Lines.Add(message);
            }
        }

        /// <summary>
        /// Returns the last screen written to standard output; debug gets the lines written on
        /// Debug meanwhile. Commands keeps the console open from an earlier run, so an input that
        /// opens it with ` types the key only where that run left it closed.
        /// </summary>
        public static string Run(Game game, string input, out List<string> debug)
        {
            if (Commands.Vars != null && Commands.IsActive && input.StartsWith("`"))
                input = input.Substring(1);
            TextReader standardIn = Console.In;
            TextWriter standardOut = Console.Out;
            StringWriter output = new StringWriter();
            DebugLines listener = new DebugLines();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Trace.Listeners.Add(listener);
            try
            {
                using (game)
                    game.Run();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                Console.SetIn(standardIn);
                Console.SetOut(standardOut);
            }
            debug = listener.Lines;
            string[] screens = output.ToString().Replace("\r", "").TrimEnd('\n').Split("\n\n");
            return screens[screens.Length - 1];
        }
    }
}

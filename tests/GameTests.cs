/*
 * Runs the game under test through Play.Run with typed input, then checks either the last screen
 * it wrote or the lines it wrote on Debug. Typed lines show on the screen after five spaces and >,
 * and output lines after six spaces.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// The input opens the console with ` as it starts.
        /// </summary>
        static string Run(string input, out List<string> debug)
        {
            return Play.Run(new Test.Game1(), input, out debug);
        }

        [Fact]
        public void ConsoleEditsAndCompletesTheInput()
        {
            List<string> debug;
            // "sex", Backspace, then Tab completes "se" to the one suggestion.
            Assert.Equal("     >set|\nset", Run("`sex\b\t", out debug));
        }

        [Fact]
        public void HelpSetGetAndCommandsWrite()
        {
            List<string> debug;
            // Four commands go into one run, and the last screen still holds the output of the
            // earlier lines as well as the last one.
            string screen = Run("`help set\nset debugtextenabled no\nget debugtextenabled\ncommands\n", out debug);
            Assert.Contains("\n      set: Sets the value of an option. Useage: set [option] [value]\n", screen);
            Assert.Contains("\n      debugtextenabled: False\n", screen);
            Assert.Contains("     >commands\n      help\n      set\n      get\n      commands\n      tasked.for\n      task\n", screen);
        }

        [Fact]
        public void SetAndUnknownCommandsWriteTheirErrors()
        {
            List<string> debug;
            string screen = Run("`set nosuch yes\nset consoleenabled maybe\nnosuch\n", out debug);
            Assert.Contains("\n      nosuch is not a defined option.\n", screen);
            Assert.Contains("\n      maybe is not a possible value for consoleenabled\n", screen);
            Assert.Contains("\n      Command not recognised. Type \"commands\" to view all commands.\n", screen);
        }

        [Fact]
        public void TaskedForWritesOneLineAnIteration()
        {
            List<string> debug;
            // Only the first line's five iterations reach Debug; the second line, with x for its
            // count, adds none.
            Run("`tasked.for 5\ntasked.for x\n", out debug);
            Assert.Equal(5, debug.Count);
        }

        [Fact]
        public void TaskRunsEachTestTask()
        {
            List<string> debug;
            // Each of the three TestTask runs writes one completion line to Debug.
            Run("`task 3\n", out debug);
            Assert.Equal(new[] { "TestTask completed.", "TestTask completed.", "TestTask completed." }, debug);
        }
    }
}

/*
 * Checks both ways the demo ends: on its own clock and by the Escape key. StartedLate adds a fixed
 * offset to the time given to Update and Draw, so the end is reached after a few frames of real
 * running. The Escape test starts the built program as a separate process and presses the key
 * through xdotool, which needs a display and xdotool present.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using TG11___Im_back;
using Xunit;

namespace Tests
{
    public class EndTests
    {
        /// <summary>Game1 driven frame by frame by its own loop, its clock started late.</summary>
        class StartedLate : Game1
        {
            /// <summary>
            /// Only TotalGameTime is shifted; ElapsedGameTime passes through unchanged.
            /// </summary>
            readonly TimeSpan offset;
            /// <summary>
            /// This holds the last shifted time Update saw, and the test reads it after exit.
            /// </summary>
            public double Seconds;

            public StartedLate(double seconds) { offset = TimeSpan.FromSeconds(seconds); }

            GameTime Late(GameTime time) => new GameTime(time.TotalGameTime + offset, time.ElapsedGameTime);

            protected override void Update(GameTime gameTime)
            {
                Seconds = Late(gameTime).TotalGameTime.TotalSeconds;
                // With an offset of 130.5 this fires past 135.5 s. Seconds is then above 132, so
                // the assertion fails instead of the frame loop running forever.
                if (Seconds > offset.TotalSeconds + 5)
                    Exit(); // the demo failed to end by itself
                base.Update(Late(gameTime));
            }

            protected override void Draw(GameTime gameTime) => base.Draw(Late(gameTime));
        }

        [Fact]
        public void DemoEndsByItselfAfter131Seconds()
        {
            using (var game = new StartedLate(130.5))
            {
                bool exiting = false;
                game.Exiting += (sender, args) => exiting = true;
                // Frames run one at a time until the Exiting handler sets the flag.
                while (!exiting)
                    game.RunOneFrame();
                Assert.InRange(game.Seconds, 131, 132);
            }
        }

        [Fact]
        public void EscapeEndsTheDemoAtAnyTime()
        {
            using (var demo = Process.Start(Path.Combine(AppContext.BaseDirectory, "TG11")))
            {
                // The --sync flag makes xdotool wait until a window with this title exists.
                Xdotool("search --sync --name \"A chance of metaballs\"");
                Thread.Sleep(1000);
                // Held for a few frames, as a person presses it.
                Xdotool("keydown Escape");
                Thread.Sleep(500);
                Xdotool("keyup Escape");
                // The process is killed on timeout so it does not outlive the test.
                bool ended = demo.WaitForExit(10000);
                if (!ended)
                    demo.Kill();
                Assert.True(ended);
            }
        }

        static void Xdotool(string arguments)
        {
            using (var xdotool = Process.Start("xdotool", arguments))
                Assert.True(xdotool.WaitForExit(30000));
        }
    }
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TG11___Im_back;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Game1 as Program creates it, started by one frame of its own loop, then driven by its own
    /// Update and Draw at the scene times a test asks for, one 60th of a second apart as the
    /// fixed-step loop runs them. Draw renders into a 1280x720 target whose pixels the tests read.
    /// </summary>
    public class DemoRun : Game1
    {
        public const int Width = 1280, Height = 720;
        readonly RenderTarget2D target;
        double seconds;

        public DemoRun()
        {
            RunOneFrame();
            target = new RenderTarget2D(GraphicsDevice, Width, Height);
        }

        /// <summary>Runs Update alone up to the given time.</summary>
        public void RunTo(double until)
        {
            while (seconds < until)
                Update(Time(seconds += 1 / 60.0));
        }

        /// <summary>Runs Update up to the given time, then Draw, and returns the frame's pixels.</summary>
        public Color[] Frame(double at)
        {
            RunTo(at);
            return Render(() => Draw(Time(seconds)));
        }

        /// <summary>Draws into the target and returns its pixels.</summary>
        public Color[] Render(Action draw)
        {
            GraphicsDevice.SetRenderTarget(target);
            GraphicsDevice.Clear(Color.Black);
            draw();
            GraphicsDevice.SetRenderTarget(null);
            var pixels = new Color[Width * Height];
            target.GetData(pixels);
            return pixels;
        }

        public static GameTime Time(double at) => new GameTime(TimeSpan.FromSeconds(at), TimeSpan.FromSeconds(1 / 60.0));

        /// <summary>How many pixels inside the rectangle pass the test.</summary>
        public static int Count(Color[] pixels, Rectangle area, Func<Color, bool> test)
        {
            int count = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (test(pixels[y * Width + x]))
                        count++;
            return count;
        }
    }
}

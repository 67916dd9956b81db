using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using TG11___Im_back;
using Xunit;

namespace Tests
{
    public class DemoTests
    {
        static readonly Rectangle Screen = new Rectangle(0, 0, DemoRun.Width, DemoRun.Height);
        static readonly Color Magenta = new Color(255, 0, 255);

        static Color At(Color[] pixels, int x, int y) => pixels[y * DemoRun.Width + x];

        static int Count(Color[] pixels, Rectangle area, Color color) => DemoRun.Count(pixels, area, c => c == color);

        [Fact]
        public void StartLoadsAllContentAndStartsTheMusic()
        {
            using (Game1 game = new Game1())
            {
                game.RunOneFrame();
                Assert.Equal("A chance of metaballs", game.Window.Title);
                Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void LightningPicksAmongAllThreePicturesAndFlashes()
        {
            using (var demo = new DemoRun())
            {
                var seen = new HashSet<Color>();
                foreach (var (from, to) in new[] { (8.05, 12.0), (55.05, 60.0) })
                    for (double t = from; t < to; t += 1 / 60.0)
                        seen.Add(At(demo.Frame(t), 10, 700));

                Assert.Contains(new Color(32, 32, 128), seen);
                Assert.Contains(new Color(128, 32, 128), seen);
                Assert.Contains(new Color(32, 128, 128), seen);
                Assert.Contains(Color.White, seen);
            }
        }

        [Fact]
        public void TunnelIsDrawnShapedByTheSceneWithItsCaptionsOnTop()
        {
            using (var demo = new DemoRun())
            {
                Func<Color, bool> orange = c => c.R > c.B, purple = c => c.B > c.R && c != Magenta;

                var inside = demo.Frame(95);
                Assert.True(DemoRun.Count(inside, Screen, orange) > 10000);
                Assert.True(DemoRun.Count(inside, Screen, purple) > 10000);
                Assert.True(Count(inside, new Rectangle(10, 10, 600, 80), Color.White) > 300);

                var meatball = demo.Frame(100);
                Assert.True(Count(meatball, new Rectangle(400, 135, 200, 40), Magenta) > 100);

                // A shape of almost 0 flattens the picture to one colour, darker toward the centre.
                var flat = demo.Frame(124);
                Assert.Equal(0, Math.Min(DemoRun.Count(flat, Screen, orange), DemoRun.Count(flat, Screen, purple)));
                Assert.Equal(0, Count(flat, new Rectangle(400, 135, 200, 40), Magenta));
            }
        }
    }
}

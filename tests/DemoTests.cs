/*
 * Checks the demo scene by scene by drawing frames through DemoRun at chosen scene times and
 * counting pixels inside screen rectangles. Each test makes its own DemoRun, and Frame only runs
 * Update forward, so asking for an earlier time redraws the current time; that is why every test
 * asks for times in increasing order. Most checks use exact colour matches, so blended edges in
 * any other shade are not counted. That is why the thresholds are loose lower bounds rather than
 * exact counts.
 */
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

        /// <summary>
        /// Pixels are stored row by row, so (10, 700) is index 700 * 1280 + 10 = 896010.
        /// </summary>
        static Color At(Color[] pixels, int x, int y) => pixels[y * DemoRun.Width + x];

        /// <summary>
        /// The match is exact, so a pixel that is only partly faded or blended toward the colour
        /// does not count.
        /// </summary>
        static int Count(Color[] pixels, Rectangle area, Color color) => DemoRun.Count(pixels, area, c => c == color);

        [Fact]
        public void StartLoadsAllContentAndStartsTheMusic()
        {
            // This test uses a plain Game1, with no render target. One RunOneFrame call starts the
            // game and runs a first frame, and the assertions read the state that leaves behind.
            using (Game1 game = new Game1())
            {
                game.RunOneFrame();
                Assert.Equal("A chance of metaballs", game.Window.Title);
                Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                // MediaPlayer is static and shared by every game in the process, which is one
                // reason the tests run one at a time.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void IntroShowsTheWarningThenFadesInTheWavesAndCaptions()
        {
            using (var demo = new DemoRun())
            {
                // This frame runs 60 Updates before it draws.
                var warning = demo.Frame(1);
                Assert.True(Count(warning, new Rectangle(100, 250, 800, 140), new Color(110, 0, 175)) > 500);

                var fading = demo.Frame(3.2);
                var waves = demo.Frame(6);
                var cyan = new Color(0, 242, 251);
                // The frame at 3.2 must hold no pixel of the exact cyan, and the frame at 6 must
                // hold many. Until the fade ends, the waves are not drawn in that colour.
                Assert.Equal(0, Count(fading, Screen, cyan));
                Assert.True(Count(waves, Screen, cyan) > 5000);
                // These are two caption bands, each needing white text.
                Assert.True(Count(waves, new Rectangle(100, 500, 600, 40), Color.White) > 300);
                Assert.True(Count(waves, new Rectangle(300, 550, 700, 40), Color.White) > 300);
            }
        }

        [Fact]
        public void LightningPicksAmongAllThreePicturesAndFlashes()
        {
            using (var demo = new DemoRun())
            {
                var seen = new HashSet<Color>();
                // Pixel (10, 700) is sampled once per Update over two windows, about 237 and 297
                // frames. The set keeps each distinct colour, so each picture and the white flash
                // need appear only once.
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
        public void LightningTitleIsRescaledBetweenHalfAndOneAndAHalf()
        {
            using (var demo = new DemoRun())
            {
                var widths = new HashSet<int>();
                // One row, y = 5, is sampled every 1/6 s. The count of the title colour across the
                // full width gives the title's drawn width in that row.
                for (double t = 12.05; t < 18; t += 1 / 6.0)
                    widths.Add(Count(demo.Frame(t), new Rectangle(0, 5, DemoRun.Width, 1), new Color(128, 96, 0)));

                // A count of 0 means the title missed row 5 in that frame, so those frames are
                // dropped.
                widths.Remove(0);
                Assert.True(widths.Count > 1);
                // A row is 1280 pixels wide, so a title wider than the screen still counts at most
                // 1280.
                Assert.All(widths, w => Assert.InRange(w, 640, 1280));
            }
        }

        [Fact]
        public void MeatballsShowTheCaptionAndBounceOffTheEdgesStayingOnScreen()
        {
            using (var demo = new DemoRun())
            {
                var brown = new Color(139, 69, 19);
                Assert.True(Count(demo.Frame(27.05), new Rectangle(540, 250, 300, 40), Magenta) > 300);

                var counts = new List<int>();
                bool touchedEdge = false, cameBack = false;
                // Frames are taken every 1/30 s, so each Frame call runs two Updates, about 206
                // samples in all.
                for (double t = 27.05; t < 33.9; t += 1 / 30.0)
                {
                    var pixels = demo.Frame(t);
                    counts.Add(Count(pixels, Screen, brown));
                    // This rectangle is inset by 16 pixels on every side. Fewer brown pixels
                    // inside it than on the whole screen means some brown lies in that border
                    // band, for example 8800 inside against 9000 overall.
                    bool atEdge = Count(pixels, new Rectangle(16, 16, DemoRun.Width - 32, DemoRun.Height - 32), brown) < counts.Last();
                    // This turns true only for a frame away from the edge that follows an edge
                    // frame, so the meatball left the border band again.
                    cameBack |= touchedEdge && !atEdge;
                    touchedEdge |= atEdge;
                }

                // Two meatballs move and two stand still: all four are whole on screen but when
                // they pass over each other.
                Assert.True(cameBack);
                // Over 80% of the samples, about 165 of 206, must reach 95% of the largest count.
                Assert.True(counts.Count(c => c > counts.Max() * 0.95) > counts.Count * 0.8);
            }
        }

        [Fact]
        public void TextScenesDrawTheirText()
        {
            using (var demo = new DemoRun())
            {
                Assert.True(Count(demo.Frame(53), new Rectangle(50, 300, 700, 100), new Color(110, 0, 175)) > 500);
                Assert.True(Count(demo.Frame(64), new Rectangle(100, 250, 800, 120), new Color(110, 0, 161)) > 500);
                Assert.True(Count(demo.Frame(89), new Rectangle(10, 250, 900, 80), Color.White) > 500);
            }
        }

        [Fact]
        public void TunnelIsDrawnShapedByTheSceneWithItsCaptionsOnTop()
        {
            using (var demo = new DemoRun())
            {
                // The tunnel's shading varies, so colours are split by channel order rather than
                // matched exactly. Magenta is excluded so caption pixels do not count as tunnel.
                Func<Color, bool> orange = c => c.R > c.B, purple = c => c.B > c.R && c != Magenta;

                var inside = demo.Frame(95);
                Assert.True(DemoRun.Count(inside, Screen, orange) > 10000);
                Assert.True(DemoRun.Count(inside, Screen, purple) > 10000);
                Assert.True(Count(inside, new Rectangle(10, 10, 600, 80), Color.White) > 300);

                var meatball = demo.Frame(100);
                Assert.True(Count(meatball, new Rectangle(400, 135, 200, 40), Magenta) > 100);

                // A shape of almost 0 flattens the picture to one colour, darker toward the centre.
                var flat = demo.Frame(124);
                // A minimum of 0 means at least one of the two colour classes is missing from the
                // whole frame.
                Assert.Equal(0, Math.Min(DemoRun.Count(flat, Screen, orange), DemoRun.Count(flat, Screen, purple)));
                Assert.Equal(0, Count(flat, new Rectangle(400, 135, 200, 40), Magenta));
            }
        }
    }
}

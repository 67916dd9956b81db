/*
 * Tests the AlphabetScroller, which spells messages glyph by glyph. One test runs inside the full
 * demo, where greetings appear at fixed screen spots. The other drives a scroller directly with
 * its own Update and draws it with a SpriteBatch into DemoRun's target. Settled finds a glyph by
 * counting magenta pixels in a 12 by 20 box under a character slot.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TG11___Im_back;
using Xunit;

namespace Tests
{
    public class MessageTests
    {
        static readonly Color Magenta = new Color(255, 0, 255);

        // A glyph settles 40 pixels below its message's position, one 32-pixel slot per character.
        static bool Settled(Color[] pixels, int x, int y) =>
            DemoRun.Count(pixels, new Rectangle(x + 2, y + 48, 12, 20), c => c == Magenta) > 20;

        [Fact]
        public void GreetingsAreSpelledOneAfterAnotherInTheirOrder()
        {
            using (var demo = new DemoRun())
            {
                demo.Frame(18.05);
                // The first message must have settled at (200, 250) by 26.9.
                Assert.True(Settled(demo.Frame(26.9), 200, 250));
                demo.Frame(30);

                // These are the first-glyph positions of each greeting in queue order. Each
                // firstSeen entry records the first sample, in steps of 0.25 s, at which its glyph
                // settled; 0 means it never did.
                var firstSlots = new[] { (392, 250), (616, 290), (32, 450), (256, 450), (480, 450), (576, 450), (200, 330), (400, 380), (800, 350) };
                var firstSeen = new double[firstSlots.Length];
                for (double t = 34.05; t < 51; t += 0.25)
                {
                    var pixels = demo.Frame(t);
                    for (int i = 0; i < firstSlots.Length; i++)
                        if (firstSeen[i] == 0 && Settled(pixels, firstSlots[i].Item1, firstSlots[i].Item2))
                            firstSeen[i] = t;
                }

                Assert.DoesNotContain(0.0, firstSeen);
                // The comparison is strict, so two greetings settling within the same 0.25 s
                // sample also fail.
                for (int i = 1; i < firstSeen.Length; i++)
                    Assert.True(firstSeen[i] > firstSeen[i - 1], "greeting " + i + " came before the one queued ahead of it");
            }
        }

        [Fact]
        public void SpacesTakeASlotRepeatedLettersTheirOwnResetDropsTheGlyphsAndLowercaseStillSettles()
        {
            using (var demo = new DemoRun())
            using (var batch = new SpriteBatch(demo.GraphicsDevice))
            {
                // This scroller is separate from the demo's and is fed its own clock, starting at
                // 1/60 s.
                var scroller = new AlphabetScroller(demo.Content.Load<SpriteFont>("consolas"));
                Func<Color[]> render = () => demo.Render(() => { batch.Begin(); scroller.Draw(batch); batch.End(); });
                Action spell = () =>
                {
                    // Update runs at most 599 times, one 60th of a second apart, and stops early
                    // once every glyph has settled.
                    for (int step = 1; step < 600 && !scroller.AllGlyphsSettled(); step++)
                        scroller.Update(DemoRun.Time(step / 60.0));
                };

                scroller.SetMessage("A A", new Vector2(100, 200), Magenta);
                Assert.False(scroller.IsIdle());
                spell();
                Assert.True(scroller.IsIdle());
                Assert.True(scroller.AllGlyphsSettled());

                var spelled = render();
                // The slots are 32 pixels apart. In "A A" at x = 100, the first A sits at 100, the
                // space takes 132 and draws nothing, and the second A sits at 164.
                Assert.True(Settled(spelled, 100, 200));
                Assert.False(Settled(spelled, 132, 200));
                Assert.True(Settled(spelled, 164, 200));

                scroller.Reset();
                // After Reset, no magenta pixel may remain anywhere on the target.
                Assert.DoesNotContain(Magenta, render());

                // Lowercase lies past the strip's end, so 'b' is taken at 'Z'.
                scroller.SetMessage("Ab", new Vector2(100, 200), Magenta);
                spell();
                // The 'b' settles in the second slot, at 132.
                Assert.True(Settled(render(), 132, 200));
            }
        }
    }
}

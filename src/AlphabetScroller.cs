/*
 * Animates a message one character at a time: a strip of character codes 32 to 90 scrolls along
 * the top of the screen until the next wanted code sits at x 640. A copy of that character then
 * drops, slides sideways to its slot and drops once more to rest. SetMessage starts the sequence,
 * and Update must run each frame to move both the strip and the glyphs. The scroll target, the
 * next landing slot and the message cursor are shared between SetMessage, SetWantedCharacter and
 * the spawning step in Update. IsIdle and AllGlyphsSettled let a caller poll for completion.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TG11___Im_back
{
    public class AlphabetScroller
    {
        /// <summary>
        /// Scroll rate in character steps per second; at 60 frames per second the strip moves one
        /// step per Update.
        /// </summary>
        private const float alphabetSpeed = 60.0f;
        private const float glyphSpeed = 40.0f;
        private SpriteFont font;
        private int currentCharacter;
        private int wantedCharacter;
        private bool characterFound;
        private float scrollSpeed;
        /// <summary>
        /// Signed scroll rate, either -alphabetSpeed, 0 or +alphabetSpeed once SetWantedCharacter
        /// has run.
        /// </summary>
        private float scrollDirection;
        /// <summary>
        /// Sub-step offset of the strip, kept between -1 and 1, so Draw can slide the strip
        /// smoothly between whole characters.
        /// </summary>
        private float scrollFraction;
        private float characterWidth;
        private float characterHeight;
        /// <summary>
        /// Landing slot of the next glyph; it moves right by characterWidth for each character in
        /// the message, spaces included.
        /// </summary>
        private Vector2 lastMessagePosition;
        private float verticalSpeed;
        private float horizontalSpeed;
        private string message = "";
        /// <summary>
        /// Index of the next message character to request; with the initial empty message it is
        /// already past the end, so the scroller starts idle.
        /// </summary>
        private int messageIndex = 1;
        private float waitTime;
        /// <summary>
        /// Counts glyphs that have not yet reached state 0; AllGlyphsSettled waits for it to reach
        /// zero.
        /// </summary>
        private int glyphsInFlight;
        private Color messageColor = Color.White;

        /// <summary>
        /// A character copy in flight, where state 1 drops to the slot's height, 2 slides to its X,
        /// 3 drops one more characterHeight, and 0 means it has stopped.
        /// </summary>
        private class Glyph
        {
            public Vector2 position;
            public Vector2 wantedPosition;
            public Vector2 velocity;
            public Color color;
            public string character;
            public int state;
        }
        private List<Glyph> finalMessage;


        public AlphabetScroller(SpriteFont _font) 
        {
            font = _font;
            characterWidth = 32;
            characterHeight = glyphSpeed;
            finalMessage = new List<Glyph>();

            lastMessagePosition.X = 256;
            lastMessagePosition.Y = (characterHeight * 4);

            // Below the strip range; the first Update clamps it to 32.
            currentCharacter = 3;
            wantedCharacter = currentCharacter;
            characterFound = true;

            scrollSpeed = alphabetSpeed;
            scrollDirection = 0.0f;
            scrollFraction = 0.0f;

            // Pixels per second: 40 * 40 = 1600 down, 32 * 40 = 1280 sideways.
            verticalSpeed = characterHeight * glyphSpeed;
            horizontalSpeed = characterWidth * glyphSpeed;

            glyphsInFlight = 0;
        }

        public void Reset()
        {
            finalMessage.Clear();
            glyphsInFlight = 0;
            wantedCharacter = currentCharacter;
            characterFound = true;
            scrollDirection = 0.0f;
            // Moving the cursor to the end makes IsIdle true, so no further characters are
            // requested until SetMessage runs again.
            messageIndex = message.Length;
        }

        /// <summary>
        /// msg must be non-empty because message[0] is read at once; a leading space is scrolled to
        /// as code 32 rather than skipped.
        /// </summary>
        public void SetMessage(string msg, Vector2 pos, Color color)
        {
            lastMessagePosition = pos;
            message = msg;
            messageIndex = 0;
            SetWantedCharacter(message[messageIndex]);
            ++messageIndex;
            messageColor = color;
        }

        public bool IsIdle()
        {
            return (messageIndex >= message.Length && characterFound);
        }

        public bool AllGlyphsSettled()
        {
            return (messageIndex >= message.Length && characterFound && 0 == glyphsInFlight);
        }

        /// <summary>
        /// Sets the wait after arrival: 0.4 s if already there, 0.2 s if one step away, otherwise
        /// 0.1 s.
        /// </summary>
        private void SetWantedCharacter(int wanted)
        {
            wantedCharacter = wanted;

            if (Math.Abs(wantedCharacter - currentCharacter) < 2)
            {
                waitTime = (2 - Math.Abs(wantedCharacter - currentCharacter)) * 0.2f;
            }
            else
            {
                waitTime = 0.1f;
            }

            int movement = wantedCharacter - currentCharacter;

            if (movement < 0)
                scrollDirection = -1;
            else if (movement > 0)
                scrollDirection = 1;
            else
                scrollDirection = 0;

            // Example: current 65, wanted 67 gives a direction of +60, so two Updates of 1/60 s
            // each reach 67, followed by a 0.1 s pause.
            scrollDirection *= scrollSpeed;
            scrollFraction = 0.0f;
            characterFound = false;
        }

        public void Update(GameTime gameTime)
        {
            // The code moves at most one whole step per Update, however large the elapsed time is.
            scrollFraction += scrollDirection * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (scrollFraction <= -1)
            {
                scrollFraction++;
                currentCharacter--;
            }
            else if (scrollFraction >= 1)
            {
                scrollFraction--;
                currentCharacter++;
            }

            // Clamps to the drawn strip range. A wanted code outside 32..90 counts as reached at the
            // nearest end of the strip, and its glyph still shows the wanted character.
            if (currentCharacter < 32)
                currentCharacter = 32;
            else if (currentCharacter > 90)
                currentCharacter = 90;

            // Scrolling is halted while the wait runs down; the glyph appears only when waitTime
            // drops below zero.
            if (currentCharacter == Math.Clamp(wantedCharacter, 32, 90) && !characterFound)
            {
                scrollFraction = 0;
                scrollDirection = 0;
                waitTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (waitTime < 0)
                {
                    characterFound = true;

                    Glyph g = new Glyph();
                    // Each glyph starts at the strip's reading point, x 640 at the top.
                    g.position = new Vector2(640, 0);
                    g.wantedPosition = new Vector2();
                    g.velocity = new Vector2();
                    // The sideways direction is chosen so that stage 2 moves toward the slot; if
                    // the slot is exactly at 640, stage 2 finishes at once.
                    if (g.position.X < lastMessagePosition.X)
                    {
                        g.velocity.X = horizontalSpeed;
                    }
                    else 
                    {
                        g.velocity.X = -horizontalSpeed;
                    }
                    
                    g.velocity.Y = verticalSpeed;

                    g.wantedPosition.X = lastMessagePosition.X;
                    g.wantedPosition.Y = lastMessagePosition.Y;

                    g.character = string.Format("{0}", char.ConvertFromUtf32(wantedCharacter));
                    g.state = 1;

                    g.color = messageColor;

                    finalMessage.Add(g);
                    ++glyphsInFlight;
                    lastMessagePosition.X += characterWidth;
                    
                    // Spaces only advance the landing slot, and the loop stops at the first
                    // non-space character, which becomes the new scroll target.
                    while (messageIndex < message.Length)
                    {
                        if (' ' != message[messageIndex])
                        {
                            SetWantedCharacter(message[messageIndex]);
                            ++messageIndex;
                            break;
                        }
                        else
                        {
                            lastMessagePosition.X += characterWidth;
                            ++messageIndex;
                        }
                    }
                } 
            }

            // Glyphs in state 0 are skipped here but still drawn.
            foreach (Glyph g in finalMessage)
            {
                if (g.state <= 0)
                    continue;

                switch (g.state)
                {
                    case 1:
                        g.position.Y += g.velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (g.position.Y >= g.wantedPosition.Y)
                        {
                            g.position.Y = g.wantedPosition.Y;
                            g.state = 2;
                        }
                        break;

                    case 2:
                        g.position.X += g.velocity.X * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (g.velocity.X < 0 && g.position.X <= g.wantedPosition.X)
                        {
                            g.position.X = g.wantedPosition.X;
                            g.state = 3;
                        }
                        else if (g.velocity.X > 0 && g.position.X >= g.wantedPosition.X)
                        {
                            g.position.X = g.wantedPosition.X;
                            g.state = 3;
                        }
                        break;

                    case 3:
                        g.position.Y += g.velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // The glyph rests one characterHeight below lastMessagePosition.Y, for
                        // example at y 200 for the default y of 160.
                        if (g.position.Y >= g.wantedPosition.Y + characterHeight)
                        {
                            g.position.Y = g.wantedPosition.Y + characterHeight;
                            g.state = 0;
                            --glyphsInFlight;
                        }
                        break;
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Codes 32 to 90 are laid out 32 pixels apart, and currentCharacter plus
            // scrollFraction is placed at x 640.
            for (int i = 32; i < 91; ++i)
            {
                float posX = ((i - currentCharacter - scrollFraction) * characterWidth) + 640;
                float posY = 0;
                string character = char.ConvertFromUtf32(i);
                spriteBatch.DrawString(font, string.Format("{0}", character), new Vector2(posX, posY), Color.White);
            }

            // Every glyph created since the last Reset is drawn, whether moving or settled.
            foreach (Glyph g in finalMessage)
            {
                spriteBatch.DrawString(font, g.character, g.position, g.color);
            }
        }
    }
}

/*
 * Runs a timed demo: Update advances clocks, fades, flash counters and bouncing sprites, and Draw
 * picks a scene from the elapsed seconds in totalgametime. The scenes run from a warning screen
 * through waves, lightning, scrolling text and meatballs to a shader tunnel, and the game exits
 * after 131 seconds. Scenes queue Message objects, and Update hands them one at a time to an
 * AlphabetScroller whenever it is idle. Draw also sets flags that Update reads on the next tick:
 * simulatedPress starts the flash cycle and scaleLightningText starts the text wobble. LoadContent
 * must run before the first Update, because Update reads the meatball texture size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TG11___Im_back {
	public class Game1 : Microsoft.Xna.Framework.Game {
		/// <summary>
		/// Back buffer size; Draw also uses these for full-screen overlays and for the 2560-pixel
		/// wave loops (screenWidth * 2).
		/// </summary>
		const int screenWidth = 1280;
		const int screenHeight = 720;
		//normal texture init's
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		AlphabetScroller scroller;
		Texture2D blackPixel;
		SpriteFont kootenay;
		/// <summary>
		/// FIFO queue of pending scroller lines: scenes append to it, and Update removes from the
		/// front only when the scroller is idle.
		/// </summary>
		List<Message> messages;
		Texture2D mark;
		Texture2D topBorder, sGradients;
		Texture2D longpixel, whitedot, fish;
		Texture2D skull;
		Texture2D pixel;

		//Cool Shader
		Texture2D lightningText;
		Texture2D border;
		Texture2D meatball;
		Texture2D tunnelTex;
		SpriteFont kootenay_large;
		Texture2D oldschoolText;
		Texture2D meatballsText;
		/// <summary>
		/// Tunnel shader; LoadContent sets its ColorMap, TunnelX, TunnelY and TunnelTime
		/// parameters, and every frame of the 91–131 s scene rewrites the last three.
		/// </summary>
		Effect tunnel;
		Matrix viewMatrix;
		Matrix projectionMatrix;
		/// <summary>
		/// Four-vertex quad, drawn as a two-triangle strip with the tunnel effect.
		/// </summary>
		VertexBuffer vertexBuffer;
		Vector4 position = Vector4.Zero;
		VertexDeclaration TunnelVertexDeclaration;
		/// <summary>
		/// Seconds since start, refreshed at the top of every Update; Draw keys its whole scene
		/// schedule on this value.
		/// </summary>
		float totalgametime = 0;
		Song bgMusic, thunder;

		//Control Cool Tunnel
		float maxrandoms;
		float random; //generated random number for the alphafade
		/// <summary>
		/// One-tick handoff: set when a flash run starts, then consumed by the next block of the
		/// same Update to arm counting.
		/// </summary>
		bool getrandom = false;
		float totalGameTime; //current gametime
		//#lazy
		string[] lightningTextures = {
			"Textures/lightning1",
			"Textures/lightning2",
			"Textures/lightning3"
		};
		/// <summary>
		/// Filled in LoadContent in array order, so indexes 0 to 2 match the picks made in Update.
		/// </summary>
		List<Texture2D> lightning = new List<Texture2D>();
		/// <summary>
		/// Lightning picture index, held as a float and cast to int in Draw; it stays 0 until the
		/// first pick after 10 updates.
		/// </summary>
		float xTexLightningRand;
		int lightningPickUpdates, lightningPicks;

		float lightningFrameCounter;
		/// <summary>
		/// Zero until the first re-roll, so the lightning text is drawn at scale 0 for its first 10
		/// updates after 12 s.
		/// </summary>
		float lightningTextScale; //How much we should transform/scale
		/// <summary>
		/// Used for both TunnelX and TunnelY. Draw picks it per time window, and it keeps the last
		/// value when no window matches, as between 128 and 131 s.
		/// </summary>
		float tunnelshape;
		string tunnelText;
		float _totalgametime;
		float meatballstextSize;
		float oldschooltestSize;

		/// <summary>
		/// Requests a 1280x720 full-screen back buffer; these are only preferences, applied when
		/// the framework creates the device.
		/// </summary>
		public Game1() { // Iitializing shit
			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			graphics.PreferredBackBufferWidth = screenWidth;
			graphics.PreferredBackBufferHeight = screenHeight;
			graphics.IsFullScreen = true; //debug off on release
			Window.Title = "A chance of metaballs";
		}

		// Message
		class Message {
			/// <summary>
			/// A line for the scroller: its text, its top-left position in pixels and its tint,
			/// passed unchanged to SetMessage.
			/// </summary>
			public string text;
			public float x;
			public float y;
			public Color color;

			public Message(string _text, float _x, float _y, Color _color) {
				text = _text;
				x = _x;
				y = _y;
				color = _color;
			}
		}

		// Set up
		protected override void Initialize() {
			// Created before base.Initialize, which goes on to LoadContent, so the list exists
			// before any Update dequeues from it.
			messages = new List<Message>();
			base.Initialize();
		}
		// Load stuff
		protected override void LoadContent() {
			spriteBatch = new SpriteBatch(GraphicsDevice);
			blackPixel = Content.Load<Texture2D>("Textures/blackpixel");
			kootenay = Content.Load<SpriteFont>(@"consolas");
			kootenay_large = Content.Load<SpriteFont>(@"consolas_large");

			// The scroller is built with the small font, so every queued message renders in it.
			scroller = new AlphabetScroller(kootenay);
			mark = Content.Load<Texture2D>("Textures/mark");
			topBorder = Content.Load<Texture2D>("Textures/top-black");
			sGradients = Content.Load<Texture2D>("Textures/side-gradients");
			longpixel = Content.Load<Texture2D>("Textures/pixel");
			whitedot = Content.Load<Texture2D>("Textures/whitedot");
			fish = Content.Load<Texture2D>("Textures/fish");
			skull = Content.Load<Texture2D>("Textures/skull_copy");
			pixel = Content.Load<Texture2D>("Textures/whitepix");
			lightningText = Content.Load<Texture2D>("Textures/lightningText");
			border = Content.Load<Texture2D>("Textures/tgColors");
			meatball = Content.Load<Texture2D>("Textures/meatball");
			tunnelTex = Content.Load<Texture2D>("Textures/textur1");
			meatballsText = Content.Load<Texture2D>("Textures/meatballstext");
			oldschoolText = Content.Load<Texture2D>("Textures/oldschooltext");
			

			tunnel = Content.Load<Effect>("tunnel");

			tunnel.Parameters["ColorMap"].SetValue(tunnelTex);
			tunnel.Parameters["TunnelX"].SetValue(2f);
			tunnel.Parameters["TunnelY"].SetValue(2f);
			tunnel.Parameters["TunnelTime"].SetValue(0f);

			// The four corners sit at clip-space ±1, so the strip covers the whole screen whatever
			// the view or projection. The texture coordinates run from -1 to 1 for the shader.
			TunnelVertexDeclaration = VertexPositionTexture.VertexDeclaration;

			// Top-left, top-right, bottom-left, bottom-right is the order a triangle strip needs
			// to form the quad from two triangles that share a diagonal.
			var vertices = new VertexPositionTexture[4];
			vertices[0] = new VertexPositionTexture(new Vector3(-1, 1, 0), new Vector2(-1, 1));
			vertices[1] = new VertexPositionTexture(new Vector3(1, 1, 0), new Vector2(1, 1));
			vertices[2] = new VertexPositionTexture(new Vector3(-1, -1, 0), new Vector2(-1, -1));
			vertices[3] = new VertexPositionTexture(new Vector3(1, -1, 0), new Vector2(1, -1));

			// WriteOnly fits because the quad is set once here and never read back.
			vertexBuffer = new VertexBuffer(GraphicsDevice, TunnelVertexDeclaration, vertices.Length, BufferUsage.WriteOnly);
			vertexBuffer.SetData(vertices, 0, vertices.Length);

			//Getting sounds for lightning
			bgMusic = Content.Load<Song>("Sounds/demo-untilted-wip");
			thunder = Content.Load<Song>("Sounds/thunder");

			foreach (string t in lightningTextures)
				lightning.Add(Content.Load<Texture2D>(t));

			// Music starts once content is loaded and is not touched again, so it plays under the
			// whole schedule.
			MediaPlayer.Play(bgMusic);
		}

		protected override void UnloadContent() {
		}

		// Update objects
		protected override void Update(GameTime gameTime) {
		#region Update stuff
			KeyboardState key = Keyboard.GetState();
			if (key.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
				Exit();

			totalgametime = (float)gameTime.TotalGameTime.TotalSeconds;

			// Intro fade: starting at 255, alpha drops by 3 each time the 0.035 s delay runs out.
			// At a fixed 1/60 s step the delay runs out every third update, so the 85 steps take
			// about 4.25 s. At 0 the increment flips sign, but the >= 1 guard then skips this
			// block, so alpha stays at 0.
			if (introAlphaValue >= 1) {
				introFadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;
				if (introFadeDelay <= 0) {
					introFadeDelay = 0.035;
					introAlphaValue -= introFadeIncrement;
					if ((introAlphaValue >= 255) || (introAlphaValue <= 0))
						introFadeIncrement *= -1;
				}
			}

			scroller.Update(gameTime);
			// Feeds the scroller one message at a time, in queue order; nothing is dequeued while
			// it is still busy.
			if (scroller.IsIdle() && messages.Count() > 0) {
				Message msg = messages.First();
				messages.RemoveAt(0);
				scroller.SetMessage(msg.text, new Vector2(msg.x, msg.y), msg.color);
			}

			// Flash cycle start: once Draw sets simulatedPress (from 8 s on), this arms a new run
			// whenever the previous run has finished. simulatedPress is never cleared, so a run
			// restarts on the update after the last one ends, for the rest of the demo.
			if (enableKeyboard) {
				if (simulatedPress && !getrandom) {
					// Resetting the counter and the skull alpha restarts both the flash pattern
					// and the skull fade.
					if (generated_randoms != 0)
						generated_randoms = 0;
					skullAlpha = 255;
					getrandom = true;
					bar = true;
					string1Visible = false;
					enableKeyboard = false;
				}
			}

			//Lazied handler for randoms
			if (getrandom) {
				// Each run lasts 250 updates, about 4.2 s at 60 updates per second.
				maxrandoms = 250;
				getrandom = false;
				counting = true;
			}

			// Counts one step per update. When it reaches 250, counting stops and enableKeyboard
			// lets the block above start the next run.
			if (counting)
				if (generated_randoms <= maxrandoms) {
					random = rand.Next(1, 150);

					generated_randoms += 1;
					if (generated_randoms >= maxrandoms) {
						counting = false;
						enableKeyboard = true;
					}
				}

			//End lazied handler
			if (generated_randoms >= maxrandoms) {
				// Runs when the counter has reached the limit. Before the first run both are 0, so
				// it runs on every update from the start and skullAlpha falls below 0 long before
				// 8 s; Draw clamps it. After the first 0.08 s wait, the 0.00035 s delay is shorter
				// than one update, so alpha drops by 3 on every update that reaches this block.
				skullDelay -= gameTime.ElapsedGameTime.TotalSeconds;
				if (skullDelay <= 0) {
					skullDelay = 0.00035;
					skullAlpha += skullIncrement;
				}
			}
			lightningPickUpdates++;

			if (lightningPickUpdates >= 10) {
				// rand.Next(0, 3) returns 0, 1 or 2, so any of the three lightning pictures can be
				// drawn. The pick changes every 10 updates.
				xTexLightningRand = rand.Next(0, 3);

				lightningPickUpdates = 0;
				lightningPicks++;
			}

			// Set from Draw at 12 s. Every 10 updates the text scale is re-rolled as rand.Next(5,
			// 15) / 10, which gives 0.5 to 1.4 in steps of 0.1.
			if (scaleLightningText) {
				lightningFrameCounter++;
				if (lightningFrameCounter >= 10) {
					lightningFrameCounter = 0;
					lightningFramesLeft--;

					lightningTextScale = rand.Next(5, 15);
					lightningTextScale /= 10;
				}
			}

			//BOUNCING IT
			// Move the sprite by speed, scaled by elapsed time.
			spritePosition += spriteSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

			// Set the boundaries
			int bRight = graphics.GraphicsDevice.Viewport.Width - meatball.Width;
			// Bounds are the viewport minus the meatball texture size, so with the top-left corner
			// inside them the whole texture stays on screen.
			int bLeft = 0;
			int bBottom = graphics.GraphicsDevice.Viewport.Height - meatball.Height;
			int bTop = 0;

			// Check for bounce.
			if (spritePosition.X > bRight) {
				// Reflect the velocity and clamp back to the edge. Without the clamp, a long frame
				// step could leave the sprite still outside, and the next update would flip it
				// again.
				spriteSpeed.X *= -1;
				spritePosition.X = bRight;
			} else if (spritePosition.X < bLeft) {
				spriteSpeed.X *= -1;
				spritePosition.X = bLeft;
			}

			if (spritePosition.Y > bBottom) {
				spriteSpeed.Y *= -1;
				spritePosition.Y = bBottom;
			} else if (spritePosition.Y < bTop) {
				spriteSpeed.Y *= -1;
				spritePosition.Y = bTop;
			}

			// The second meatball bounces by the same rules within the same bounds, starting from
			// (1200, 700); if that lies past an edge, its first update clamps it inward.
			spritePosition2 += spriteSpeed2 * (float)gameTime.ElapsedGameTime.TotalSeconds;

			// Set the boundaries
			int bRight2 = graphics.GraphicsDevice.Viewport.Width - meatball.Width;
			int bLeft2 = 0;
			int bBottom2 = graphics.GraphicsDevice.Viewport.Height - meatball.Height;
			int bTop2 = 0;

			// Check for bounce.
			if (spritePosition2.X > bRight2) {
				spriteSpeed2.X *= -1;
				spritePosition2.X = bRight;
			} else if (spritePosition2.X < bLeft2) {
				spriteSpeed2.X *= -1;
				spritePosition2.X = bLeft2;
			}

			if (spritePosition2.Y > bBottom2) {
				spriteSpeed2.Y *= -1;
				spritePosition2.Y = bBottom2;
			} else if (spritePosition2.Y < bTop2) {
				spriteSpeed2.Y *= -1;
				spritePosition2.Y = bTop2;
			}
		#endregion
			base.Update(gameTime);
		}

		/// <summary>
		/// Positions are top-left corners in pixels, and speeds are in pixels per second: 400 on
		/// each axis moves about 6.7 pixels per update at 60 updates per second.
		/// </summary>
		Vector2 spritePosition = Vector2.Zero;
		Vector2 spriteSpeed = new Vector2(400f, 400f);

		Vector2 spritePosition2 = new Vector2(1200, 700);
		Vector2 spriteSpeed2 = new Vector2(400f, 400f);

		Vector2 spritePosition3 = new Vector2(645, 324);
		Vector2 spriteSpeed3 = new Vector2(400f, 400f);

		Vector2 spritePosition4 = new Vector2(765, 1234);
		Vector2 spriteSpeed4 = new Vector2(400f, 400f);

		Vector2 spritePosition5 = new Vector2(234, 543);
		Vector2 spriteSpeed5 = new Vector2(400f, 400f);

		bool addfirst = false;
		bool addsecond = false;
		bool playthunder = false;
		/// <summary>
		/// One-shot guards, so each scene queues its messages only once even though Draw runs every
		/// frame within its window.
		/// </summary>
		bool addmsg1 = true;
		bool addmsg2 = true;
		bool addmsg3 = true;
		bool addmsg4 = true;
		bool increaseTunnel = true;

		// Draw frame according to specifications;
		protected override void Draw(GameTime gameTime) {
			GraphicsDevice.Clear(Color.Black);
			// One sprite batch spans every scene up to 91 s; the tunnel scene draws after it ends.
			spriteBatch.Begin();
		#region totalt awesome draws
			// Real seconds here; scaled by 0.1 below, so the intro animations run at a tenth of
			// real speed.
			float time = (float)gameTime.TotalGameTime.TotalSeconds;
			_totalgametime += (float)gameTime.ElapsedGameTime.TotalSeconds;
			// This is computed before time is scaled down. The sine swings between -100 and 100 and
			// is clamped at 0, so the byte cast applied to it stays in range.
			float circle = MathHelper.Clamp((float)Math.Sin(time * 5f) * 100, 0, 255);
			time *= 0.1f;

			// Scene windows use strict comparisons, so a frame that lands exactly on a boundary
			// such as 3.0 draws none of them.
			if (totalgametime < 3) {
				spriteBatch.DrawString(kootenay_large,
					string.Format("Warning:\nMetaballs might occure!"),
					new Vector2(100, 250),
					new Color(110, 0, 175)
				);
			}
			if (totalgametime > 3 && totalgametime < 8) {
				// 96 columns spaced 1 / 0.075, about 13.3 pixels apart, reach about 1267 pixels;
				// each column is drawn as 720 single-pixel sprites with a small sine jitter in x.
				for (int x = 0; x < 96; x++) {
					for (int y = 0; y < screenHeight; y++) {
						spriteBatch.Draw(blackPixel, new Vector2(x / 0.075f + (float)Math.Sin(((time - x * 10) * 500f)), y), new Color(0, 0, (byte)circle));
					}
				}

				// 1920 * 0.6 / 150 is 7.68, so x runs 0 to 7. That gives eight fish about 333
				// pixels apart, moving right at 1000 pixels per scaled second, which is 100 pixels
				// per real second.
				for (int x = 0; x < 1920f * 0.6f / 150; x++) {
					spriteBatch.Draw(fish, new Vector2(-(640) + time * 1000 + x / 0.003f, (float)Math.Sin(time - x * 10) * 200 + 300), Color.Blue);
				}

				// Each wave is 2560 one-pixel draws. Because 6.29 is just above 2π, each whole
				// step in x advances the phase by only about 0.0068 radians, so the line shows
				// about 2.8 slow waves across its length.
				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x, 310 + (float)Math.Sin(((time * 2 - x) * 6.29f)) * 50), new Color(0, 242, 251));

				}

				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x, 310 + (float)Math.Sin(((time * 3 - 100 - x) * 6.29f)) * 150 + 100), new Color(0, 242, 251));

				}

				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x, 310 + (float)Math.Sin(((time * 2 - x) * 6.29f)) * 50), new Color(0, 242, 251));
				}

				// The small changes in the multiplier (6.293 to 6.298) change that per-pixel drift
				// and so the number of waves each line shows. This line also offsets x and y by
				// the same sine, so its points slide along a diagonal.
				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x + (float)Math.Sin(((time - x) * 6.295f)) * 50 - 100, 310 + (float)Math.Sin(((time - x) * 6.295f)) * 50 - 50), new Color(0, 242, 251));
				}

				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x, 360 + (float)Math.Sin(((time - x) * 6.298f)) * 50), new Color(0, 242, 251));
				}

				for (int x = 0; x < screenWidth * 2; x++) {
					spriteBatch.Draw(longpixel, new Vector2(x, 285 + (float)Math.Sin(((time - x) * 6.293f)) * 60), new Color(0, 242, 251));
				}

				for (int y = 0; y < 2; y++)
					for (int x = 0; x < screenWidth * 2; x++)
						spriteBatch.Draw(longpixel, new Vector2(x, 310 + (float)Math.Sin(((time - x) * 6.29f)) * 100 + 150), new Color(0, 242, 251));

				// The caption appears once the intro fade has brought alpha to 150 or below, which
				// takes 35 fade steps after the start.
				if (introAlphaValue <= 150) {
					spriteBatch.DrawString(kootenay,
						string.Format("Last year we were submerged"),
						new Vector2(100, 500),
						Color.White
					);
				}

				if (totalgametime > 4) {
					spriteBatch.DrawString(kootenay,
						string.Format("This year there's a chance of..."),
						new Vector2(300, 550),
						Color.White
					);
				}

				// Full-screen black overlay whose alpha follows the intro fade; it is drawn last
				// so it covers the whole scene, and the clamp keeps the byte cast in range.
				spriteBatch.Draw(blackPixel, new Rectangle(0, 0, screenWidth, screenHeight), new Color((byte)0, (byte)0, (byte)0, (byte)MathHelper.Clamp(introAlphaValue, 0, 255)));
			}

			//meatball rain
			if (totalgametime > 8 && totalgametime < 12) {
				spriteBatch.Draw(lightning[(int)xTexLightningRand], new Vector2(0, 0), Color.White);
				// A count of 0 would pass the test below, so this guard keeps flashes off before
				// the first run and right after a reset.
				if (generated_randoms > 0) { 
				// generated_randoms is a float, so generated_randoms / 4 % 2 is exactly 0 only on
				// multiples of 8. At 8, 8 / 4 is 2 and 2 % 2 is 0, while at 4 or 5 the result is 1
				// or 1.25. So the white flash and skull show on every eighth count, and also when
				// a run reaches its limit.
				if ((generated_randoms / 4 % 2 == 0 | generated_randoms >= maxrandoms)) {
					spriteBatch.Draw(pixel, new Rectangle(0, 0, screenWidth, screenHeight), new Color(255, 255, 255, 255));
					spriteBatch.Draw(skull, new Vector2(0, -100), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(skullAlpha, 0, 255)));
				}
				}
				// Starts the flash cycle in Update. It is set every frame in this window, but
				// Update reads it only while enableKeyboard is set.
				if (totalgametime > 8)
					simulatedPress = true;
				spriteBatch.Draw(border, new Vector2(0, 0), Color.White);
			}
			//Text
			if (totalgametime > 12 && totalgametime < 18) {

				// The 0.1 s window only needs to be hit once, because the flag then stays set.
				if (totalgametime > 12 && totalgametime < 12.1f)
					scaleLightningText = true;
				
				// Scaled about the top-left corner, so the text grows and shrinks toward the right
				// and down.
				spriteBatch.Draw(lightningText, new Vector2(0, 0), null, Color.White, 0f, Vector2.Zero, lightningTextScale, SpriteEffects.None, 0f);
				spriteBatch.Draw(border, new Vector2(0, 0), Color.White);
			}

			//Text everything blabla about the story
			if (totalgametime > 18 && totalgametime < 27) {
				if (addmsg1) {
					messages.Add(new Message("WITH A CHANCE OF MEATBALLS?", 200, 250, new Color(255, 0, 255)));
					addmsg1 = false;
				}

				// Draws whatever the scroller currently holds; Update feeds it the queued lines.
				scroller.Draw(spriteBatch);

				spriteBatch.Draw(mark, new Vector2(640, 10), Color.White);
				spriteBatch.Draw(sGradients, new Vector2(0, 0), Color.White);
				spriteBatch.Draw(border, new Vector2(0, 0), Color.White);
			}

			if (totalgametime > 27 && totalgametime < 34) {
				scroller.Reset();
				spriteBatch.DrawString(kootenay,
					string.Format("MEATBALLPOWER!!"),
					new Vector2(540, 250),
					new Color(255, 0, 255)
				);
				spriteBatch.Draw(meatball, spritePosition, Color.White);

				spriteBatch.Draw(meatball, spritePosition2, Color.White);
				spriteBatch.Draw(meatball, spritePosition3, Color.White);
				spriteBatch.Draw(meatball, spritePosition4, Color.White);

				spriteBatch.Draw(meatball, spritePosition5, Color.White);
			}

			if (totalgametime > 34 && totalgametime < 51) {
				spriteBatch.Draw(border, new Vector2(0, 0), Color.White);

				spriteBatch.DrawString(kootenay_large,
					string.Format("Meatballs goes out to "),
					new Vector2(50, 100),
					new Color(255, 255, 255)
				);

				// Queues nine lines at once; each one starts when the previous one leaves the
				// scroller idle.
				if (addmsg2) {
					messages.Add(new Message("EXCESS", 392, 250, new Color(255, 0, 255)));
					messages.Add(new Message("OUTRACKS", 616, 290, new Color(255, 0, 255)));
					messages.Add(new Message("GAMMEL", 32, 450, new Color(255, 0, 255)));
					messages.Add(new Message("OPLAND", 256, 450, new Color(255, 0, 255)));
					messages.Add(new Message("AF", 480, 450, new Color(255, 0, 255)));
					messages.Add(new Message("1891", 576, 450, new Color(255, 0, 255)));
					messages.Add(new Message("DARKLITE", 200, 330, new Color(255, 0, 255)));
					messages.Add(new Message("KVASIGEN", 400, 380, new Color(255, 0, 255)));
					messages.Add(new Message("NEONPULSE ", 800, 350, new Color(255, 0, 255)));
					addmsg2 = false;
				}
				scroller.Draw(spriteBatch);

				spriteBatch.Draw(mark, new Vector2(640, 10), Color.White);
				spriteBatch.Draw(sGradients, new Vector2(0, 0), Color.White);
				spriteBatch.Draw(border, new Vector2(0, 0), Color.White);
			}
			//Text yall blabla
			if (totalgametime > 51 && totalgametime < 55) {
				spriteBatch.DrawString(kootenay,
					string.Format("Will there be any metaballs?"),
					new Vector2(50, 300),
					new Color(110, 0, 175)
				);
				spriteBatch.DrawString(kootenay,
					string.Format("Only gameTime can and will tell..."),
					new Vector2(200, 350),
					new Color(110, 0, 175)
				);
				spriteBatch.Draw(border, Vector2.Zero, Color.White);
			}

			if (totalgametime > 55 && totalgametime < 60) {
				// The flash cycle started at 8 s is still repeating, so flashes return here
				// without a new trigger.
				spriteBatch.Draw(lightning[(int)xTexLightningRand], new Vector2(0, 0), Color.White);
				if (generated_randoms > 0) { 
				if ((generated_randoms / 4 % 2 == 0 | generated_randoms >= maxrandoms)) {
					spriteBatch.Draw(pixel, new Rectangle(0, 0, screenWidth, screenHeight), new Color(255, 255, 255, 255));
					spriteBatch.Draw(skull, new Vector2(0, -100), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(skullAlpha, 0, 255)));
				}
				}
			}

			if (totalgametime > 60 && totalgametime < 68) {
				spriteBatch.DrawString(kootenay,
					string.Format("Oh and yeah, sorry dear sceners @ EG\nbut next year I will write my demo home\nso I can party hard with you! :D"),
					new Vector2(100, 250),
					new Color(110, 0, 161)
				);
				spriteBatch.Draw(border, Vector2.Zero, Color.White);
				scroller.Reset();
			}
			if (totalgametime > 68 && totalgametime < 87) {
				spriteBatch.DrawString(kootenay,
					string.Format("Graphics: \n" +
						"Music: \n" +
						"Code: "),
					new Vector2(50, 250),
					Color.White
				);

				// The totalgametime check repeats the window test, so only addmsg4 decides whether
				// these lines are queued.
				if (addmsg4 && totalgametime > 68) {
					messages.Add(new Message("MELVETIA ", 350, 215, new Color(110, 0, 161)));
					messages.Add(new Message("VANTIX ", 350, 275, new Color(110, 0, 161)));
					messages.Add(new Message("MELVETIA (WITH A LOT OF HELP) ", 350, 340, new Color(110, 0, 161)));
					messages.Add(new Message("THANKS FOR ALL YOUR HELP GUYS!", 200, 500, new Color(255, 0, 255)));
					addmsg4 = false;
				}

				scroller.Draw(spriteBatch);

				spriteBatch.Draw(mark, new Vector2(640, 10), Color.White);
				spriteBatch.Draw(sGradients, Vector2.Zero, Color.White);
				spriteBatch.Draw(border, Vector2.Zero, Color.White);
			}

			if (totalgametime > 87 && totalgametime < 91) {
				spriteBatch.DrawString(kootenay,
					string.Format("Its always light in the end of the tunnel \nEven early in the morning close to deadline"),
					new Vector2(10, 250),
					Color.White
				);
			}

			// Ends the shared batch so its sprites are flushed before the tunnel draws raw
			// geometry on top.
			spriteBatch.End();

			// Tunnel scene: the shape and caption are chosen per sub-window, the effect draws the
			// full-screen quad, and a new sprite batch then draws the caption over it.
			if (totalgametime > 91 && totalgametime < 131) {
				if (totalgametime < 98)
				{							 
				 tunnelshape = -16f;
							 
				 tunnelText = "At the beginning things may \n" +
							"seem fucked and wrapped...";
				}
				if (totalgametime > 98 && totalgametime < 115)
				{
				tunnelText = "Then when you try to control stuff \n" +
							"randomness hit you in your head\n" +
							"with a giant";
					// Oscillates between 0 and 2, with a period of 2π seconds.
					tunnelshape = (float)(0.5 + 0.5 * Math.Sin(totalgametime)) * 2;		
				}
				if (totalgametime > 115 && totalgametime < 121)
				{
					tunnelText = "But then, suddenly everything appears\n" +
							"to be in place and harmony \n"+
							"is once again restored";
					// Coming in from the 0–2 range above, one step of -0.25 always lands at or
					// below 2, so the clamp holds the shape at 2 for this whole window; for
					// example, 1.0 becomes 0.75 and then 2.
					tunnelshape -= 0.25f;
					if(tunnelshape <= 2f){
					tunnelshape = 2f;
					}
				}
				if (totalgametime > 121 && totalgametime < 128)
				{
					tunnelText = "FUCK HARMONY!!";
					tunnelshape = 0.00001f;
				}

				// Tunnel time runs at twice real time.
				tunnel.Parameters["TunnelTime"].SetValue(totalgametime*2);
				tunnel.Parameters["TunnelX"].SetValue(tunnelshape);
				tunnel.Parameters["TunnelY"].SetValue(tunnelshape);

				// Each pass applies its shader state before the quad is bound and drawn; two strip
				// primitives use all four vertices.
				foreach (EffectPass pass in tunnel.CurrentTechnique.Passes) {
					pass.Apply();

					graphics.GraphicsDevice.SetVertexBuffer(vertexBuffer);
					graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
				}

				spriteBatch.Begin();

				spriteBatch.DrawString(kootenay,
					String.Format("{0}", tunnelText),
					new Vector2(10, 10),
					Color.White
				);

				// Set after the caption is drawn, so it shows from the next frame. Between 125 and
				// 128 s the window above overwrites it before each draw, so it first appears from
				// 128 s.
				if (totalgametime > 125)
					tunnelText = "I think I have destroyed the effects \n" +
							"in this demo enough now\n\n\nParty on and enjoy!";

				if (totalgametime > 98 && totalgametime < 115)
				{
					spriteBatch.DrawString(kootenay,
						string.Format("MEATBALL"),

						new Vector2(400, 135),
						new Color(255, 0, 255)
					);
				}

				spriteBatch.End();
			}

			// Exits from Draw once past 131 s, when the tunnel scene has ended.
			if (totalgametime > 131)
				this.Exit();

			#endregion
			base.Draw(gameTime);
		}
		bool newMessage1 = false;

		//Game Objects
		int introAlphaValue = 255;
		int introFadeIncrement = 3;
		double introFadeDelay = .035;
		Random rand = new Random();
		/// <summary>
		/// Float count of updates in the current flash run; Draw's modulo test depends on it
		/// holding whole numbers.
		/// </summary>
		float generated_randoms = 0;
		bool counting = false;
		bool bar = false;
		bool enableKeyboard = true;
		bool string1Visible = true;
		bool simulatedPress = false;
		/// <summary>
		/// Skull tint alpha: reset to 255 for each run, lowered by skullIncrement in Update, and
		/// clamped in Draw because it can go negative.
		/// </summary>
		int skullAlpha = 255;
		int skullIncrement = -3;
		double skullDelay = .08;
		bool scaleLightningText = false; //Should we scale the Text?
		float lightningFramesLeft = 4; //How many frames left of rendering lightning
		//End Game Objects

	}
}

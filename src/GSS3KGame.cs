using System;
using System.Drawing;
using System.Threading;
using System.Collections;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace Frameworkv3
{
	/// <summary>
	/// The main game state. Processes game logic during main game play.
	/// </summary>
	public class GSS3KGame : GameState
	{
		private bool done = false;		// flag used to end the current state
		private bool help = false;		// flag that it's time to show help
		private bool paused = false;	// flag that the game is paused
		private bool kl, kr, ku, kd;	// flags used to track held keys for movement
		private bool firing = false;	// flag that the player is firing
		private bool dead, win;			// flags that player dead, won
		private float jx, jy;			// used to store the joystick positions
		private bool newgame;			// flag that the player wants to restart
		private float nextwave;			// the time to generate the next wave of enemies
		/// <summary>
		/// Multiplier applied to a destroyed ship's Score before it is added to the killer's score.
		/// </summary>
		private int scoremod;			// value we modif the end of round score by

		private Texture background;								// background texture
		private CustomVertex.TransformedTextured[] vertexes;	// geometry for said bg
		private Random random = new Random();					// random number gen
		private Camera camera = new Camera(800, 600);			// main game camera
		private Camera UIcamera = new Camera(800, 600, 400, 300);	// camera for the UI
		private Spaceship player;		// our player ship
		private ArrayList ships;		// all ships not owned by the player
		private ArrayList projectiles;	// all projectiles
		private ArrayList powerups;		// all powerups
		private Timer timer;			// the game timer
		private Sprite EnergyBar;		// the energy bar sprite
		private Sprite ShieldBar;		// the shield bar sprite

		/// <summary>
		/// Constructor. Initializes the game.
		/// </summary>
		public GSS3KGame()
		{
			// load our options
			scoremod = Game.options.SpriteScore;

			// load our background
			background = GameObjectLoader.GameScreens[2];

			// load our background geometry
			vertexes = new CustomVertex.TransformedTextured[4]; 
			// Quad corners in triangle-strip order: top-left, top-right, bottom-left,
			// bottom-right. They cover the whole 800x600 screen in pretransformed pixels, and
			// Tu/Tv 0..1 stretch the full texture over it.
			vertexes[0].X = 0.0f;
			vertexes[0].Y = 0.0f;
			vertexes[0].Z = 0.0f;
			vertexes[0].Tu = 0.0f;
			vertexes[0].Tv = 0.0f;

			vertexes[1].X = 800.0f;
			vertexes[1].Y = 0.0f;
			vertexes[1].Z = 0.0f;
			vertexes[1].Tu = 1.0f;
			vertexes[1].Tv = 0.0f;

			vertexes[2].X = 0.0f;
			vertexes[2].Y = 600.0f;
			vertexes[2].Z = 0.0f;
			vertexes[2].Tu = 0.0f;
			vertexes[2].Tv = 1.0f;

			vertexes[3].X = 800.0f;
			vertexes[3].Y = 600.0f;
			vertexes[3].Z = 0.0f;
			vertexes[3].Tu = 1.0f;
			vertexes[3].Tv = 1.0f;

			// initialize our timer
			timer = new Timer();

			// create some of our objects
			player = (Spaceship)GameObjectLoader.Player.Clone();
			// Inside the ±240 vertical clamp applied each frame. Up moves toward negative Y, so
			// this starts the player below centre.
			player.Y = 100;

			// are we won or lost?
			win = false;
			dead = false;
			newgame = false;

			// initialize our lists
			ships = new ArrayList();
			// The player shares the ships list so it moves, collides and draws with the enemies.
			// Code that treats it differently compares against player.
			ships.Add(player);
			projectiles = new ArrayList();
			powerups = new ArrayList();

			// initialize our UI
			EnergyBar = new Sprite();
			EnergyBar.Texture = GameObjectLoader.PowerBars[0];
			EnergyBar.X = 790;
			EnergyBar.Y = 570;
			EnergyBar.XAnchor = 1;
			// Meant to give a 20-unit-tall bar whatever the texture height. Alpha 127 below draws
			// it half transparent.
			EnergyBar.YScale = 20/EnergyBar.Height;
			EnergyBar.Color = Color.FromArgb(127, 255, 255, 255);

			ShieldBar = new Sprite();
			ShieldBar.Texture = GameObjectLoader.PowerBars[1];
			ShieldBar.X = 790;
			// 24 units above the energy bar, which is 20 tall, leaving a small gap.
			ShieldBar.Y = 546;
			ShieldBar.XAnchor = 1;
			ShieldBar.YScale = 20/ShieldBar.Height;
			ShieldBar.Color = Color.FromArgb(127, 255, 255, 255);

			// start background music
			GameObjectLoader.Music[0].Play(0, BufferPlayFlags.Looping);
		}

		/// <summary>
		/// Called when the application loses focus. Used to pause
		/// the game if it loses focus.
		/// </summary>
		public override void LostFocus()
		{
			// Goes through the property so the timer and music stop too, and frame updates halt.
			this.Paused = true;
		}

		/// <summary>
		/// Called evert frame to update the state.
		/// </summary>
		/// <returns>null if processing current state, otherwise a 
		/// new game state or recall the last one.</returns>
		public override GameStateChange ProcessFrame()
		{
			if(done)
			{
				// Music is stopped here because the state ends with it.
				GameObjectLoader.Music[0].Stop();
				return new GameStateChange(true, null);
			}

			// Pausing first keeps the timer from running while help is shown. The game is still
			// paused afterwards, and P resumes it.
			if(help)
			{
				// load and switch to the help state
				this.Paused = true;
				// Cleared so that when this state runs again it does not reopen help at once.
				help = false;
				GameObjectLoader.Music[0].Stop();
				return new GameStateChange(false, new GSS3KHelp());
			}

			// reset/restart
			if(dead || win)
			{
				// Re-applied every frame after death or a win, so P cannot resume play. The setter
				// only acts on a change, so repeating it costs nothing.
				this.Paused = true;
				GameObjectLoader.Music[0].Stop();
				// N must be held, since KeyboardDown sets newgame and KeyboardUp clears it. If N
				// is already held when the game ends, it restarts at once.
				if(newgame)
				{
					// we're done, reset
					return new GameStateChange(true, new GSS3KIntro());
				}
			}

			// update objects
			if(!Paused)
			{
				// find out how much time has elapsed
				float elapsed = timer.Elapsed();

				// check to see if it's time to create a new enemy wave
				if(timer.Time() >= nextwave)
				{
					// nextwave starts at 0, so the first wave comes on the first unpaused frame.
					this.GenerateEnemyWave();
				}

				// update all ships and projectiles
				foreach(GameObject o in ships)
				{
					o.Move(elapsed);
				}
				foreach(GameObject o in projectiles)
				{
					o.Move(elapsed);
				}
				foreach(GameObject o in powerups)
				{
					o.Move(elapsed);
				}

				// Clamped after moving, so the player ends each frame inside a 640x480 area around
				// the origin. Enemies and projectiles are not clamped.
				if(player.X < -320) { player.X = -320; }
				if(player.X > 320) { player.X = 320; }
				if(player.Y > 240) { player.Y = 240; }
				if(player.Y < -240) { player.Y = -240; }

				// perform all the firing and collision logic
				this.DoFire();
				// Order matters. Collisions only mark objects Destroyed, and CheckValidity then
				// runs their destroy actions and removes them. The player checks read the energy
				// left after this frame's hits.
				this.DoCollisions();

				// check all objects to see if any have died
				this.CheckValidity(ships);
				this.CheckValidity(projectiles);
				this.CheckValidity(powerups);

				// check player death conditions
				this.CheckDead(player);
				// CheckScore also tests death, so a frame that brings both the target score and
				// zero energy counts as a loss.
				this.CheckScore(player);
			}
			else
			{
				// Yields the CPU while nothing updates.
				Thread.Sleep(1);
			}

			return null;
		}

		/// <summary>
		/// Custom render function. We need to draw our background
		/// geometry before calling base.Render() to do all our geometry.
		/// </summary>
		protected override void CustomRender()
		{
			// start the scene
			Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
			Game.devices.Graphics.BeginScene();

			// set up our geometry data
			Game.devices.Graphics.SetTexture(0, background);
			Game.devices.Graphics.VertexFormat =
				CustomVertex.TransformedTextured.Format;

			// draw background
			Game.devices.Graphics.DrawUserPrimitives(PrimitiveType.TriangleStrip,
				2, vertexes);

			// sprites use their own drawing methods
			Game.devices.Sprite.Begin(SpriteFlags.None);
			
			// ships
			foreach(Sprite s in ships)
			{
				// While firing, only ships using ShipTextures[0] get the flame sprite and all
				// others draw plain. Otherwise those other ships show it during the first second
				// of every two: Time 2.5 gives 0.5 and draws the flame, while 3.5 gives 1.5 and
				// draws plain.
				if(firing)
				{
					if(s.Texture == GameObjectLoader.ShipTextures[0])
					{
						s.DrawFire(Game.devices.Sprite, camera);
					}
					else
					{
						s.Draw(Game.devices.Sprite, camera);
					}
				}
				else if((timer.Time()%2 <= 1) && s.Texture != GameObjectLoader.ShipTextures[0])
				{
					s.DrawFire(Game.devices.Sprite, camera);
				}
				else
				{
					s.Draw(Game.devices.Sprite, camera);
				}
			}

			foreach(Sprite s in projectiles)
			{
				s.Draw(Game.devices.Sprite, camera);
			}

			foreach(Sprite s in powerups)
			{
				s.Draw(Game.devices.Sprite, camera);
			}

			// render the UI elements
			this.DrawUI();
			
			// print messages to the screen
			if(win)
			{
				Game.bigfont.DrawText(null, "WINNER!\nPress N to play again!", new Rectangle(0, 0, 800, 600),
					DrawTextFormat.VerticalCenter | DrawTextFormat.Center, Color.Lime);
			}
			else if(dead)
			{
				Game.bigfont.DrawText(null, "YOU FAIL!\nPress N to play again!", new Rectangle(0, 0, 800, 600),
					DrawTextFormat.VerticalCenter | DrawTextFormat.Center, Color.Red);
			}
			else if(Paused)
			{
				Game.bigfont.DrawText(null, "PAUSED", new Rectangle(0, 0, 800, 600),
					DrawTextFormat.VerticalCenter | DrawTextFormat.Center, Color.White);
			}
			else
			{
				Game.smallfont.DrawText(null, "Press F1 for help", new Rectangle(0, 0, 800, 600),
					DrawTextFormat.Top, Color.FromArgb(127, 255, 255, 255));
			}

			Game.devices.Sprite.End(); // end the sprite drawing

			// end the scene and show what we've drawn
			Game.devices.Graphics.EndScene();
			Game.devices.Graphics.Present();
		}

		/// <summary>
		/// Internal custom rendering function. Draws special UI elements to the
		/// scene.
		/// </summary>
		private void DrawUI()
		{
			// we'll need to draw some health/shield bars
			EnergyBar.XScale = 400/EnergyBar.Width;
			// Full width is 400 units at Energy 100, so Energy 50 gives 200.
			EnergyBar.XScale *= (player.Energy/100);
			EnergyBar.Draw(Game.devices.Sprite, this.UIcamera);

			ShieldBar.XScale = 400/ShieldBar.Width;
			// Shields is used as a fraction, unlike Energy: Shields 0.5 gives 200 units, and 1
			// gives the full 400.
			ShieldBar.XScale *= player.Shields;
			ShieldBar.Draw(Game.devices.Sprite, this.UIcamera);

			// draw the bar descriptors
			Game.smallfont.DrawText(null, "Energy:", new Rectangle(0, 570, 390, 20),
				DrawTextFormat.Right, Color.FromArgb(191, 255, 0, 0));
			Game.smallfont.DrawText(null, "Shields:", new Rectangle(0, 546, 390, 20),
				DrawTextFormat.Right, Color.FromArgb(191, 0, 0, 255));

			// draw score
			Game.bigfont.DrawText(null, "Score: " + player.Score, new Rectangle(0, 30, 390, 30),
				DrawTextFormat.Left, Color.FromArgb(191, 255, 255, 255));

			// current weapon
			Game.smallfont.DrawText(null, "Weapon: " + player.CurrentWeapon.Name, new Rectangle(0, 546, 390, 20),
				DrawTextFormat.Left, Color.FromArgb(191, 255, 255, 0));
		}

		/// <summary>
		/// Used to resolve combined keyboard/joystick input into single values
		/// that we can use to move the player. This also limits the player's
		/// movement to the speed set by the player class.
		/// </summary>
		public override void ProcessInput()
		{
			base.ProcessInput();

			// Keyboard and joystick input are summed per axis, then clamped to Speed, so using
			// both cannot move faster. Each axis is clamped on its own, so diagonal speed can
			// reach about 1.41 times Speed.
			float movementx = 0;
			float movementy = 0;

			// Up subtracts, so negative Y is toward the top of the play area.
			if(kl) { movementx -= player.Speed; }
			if(kr) { movementx += player.Speed; }
			if(ku) { movementy -= player.Speed; }
			if(kd) { movementy += player.Speed; }

			// Joystick axes run -10000..10000, so this adds -1..1 times Speed. The right key plus
			// a half-right stick gives 1.5 times Speed before the clamp.
			movementx += (jx/10000)*player.Speed;
			movementy += (jy/10000)*player.Speed;

			if(movementx > player.Speed) { movementx = player.Speed; }
			if(movementx < -player.Speed) { movementx = -player.Speed; }
			if(movementy > player.Speed) { movementy = player.Speed; }
			if(movementy < -player.Speed) { movementy = -player.Speed; }

			player.VX = movementx;
			player.VY = movementy;
		}

		/// <summary>
		/// Processes keydown events for user input.
		/// </summary>
		/// <param name="key">The key pressed.</param>
		protected override void KeyboardDown(Microsoft.DirectX.DirectInput.Key key)
		{
			switch(key)
			{
				case Key.Space:
					firing = true;
					break;
				case Key.N:
					newgame = true;
					break;
				case Key.Left:
				case Key.A:
					kl = true;
					break;
				case Key.Right:
				case Key.D:
					kr = true;
					break;
				case Key.Up:
				case Key.W:
					ku = true;
					break;
				case Key.Down:
				case Key.S:
					kd = true;
					break;
				case Key.RightControl:
					NextWeapon();
					break;
				case Key.LeftControl:
					PreviousWeapon();
					break;
			}
		}

		/// <summary>
		/// Processes keyup events for user input.
		/// </summary>
		/// <param name="key">The key being released.</param>
		protected override void KeyboardUp(Key key)
		{
			switch(key)
			{
				// F1, P and Escape act on key release, not on press.
				case Key.F1:
					help = true;
					break;
				case Key.P:
					this.Paused = !this.Paused;
					break;
				case Key.N:
					newgame = false;
					break;
				case Key.Left:
				case Key.A:
					kl = false;
					break;
				case Key.Right:
				case Key.D:
					kr = false;
					break;
				case Key.Up:
				case Key.W:
					ku = false;
					break;
				case Key.Down:
				case Key.S:
					kd = false;
					break;
				case Key.Space:
					firing = false;
					break;
				case Key.Escape: // can also quit with escape, just not in intro
					done = true;
					break;
			}
		}

		/// <summary>
		/// Processes a joystick movement on the X axis.
		/// </summary>
		/// <param name="delta">The X value, -10000 to +10000.</param>
		protected override void JoyMoveX(int delta)
		{
			// Kept until the next axis event and applied on every ProcessInput, so a held stick
			// keeps the ship moving.
			jx = delta;
		}

		/// <summary>
		/// Processes joystick movement on the Y axis.
		/// </summary>
		/// <param name="delta">The Y value, -10000 to +10000.</param>
		protected override void JoyMoveY(int delta)
		{
			jy = delta;
		}

		/// <summary>
		/// Processes joystick action button down.
		/// </summary>
		/// <param name="button">The button number that was pressed.</param>
		protected override void JoyButtonDown(int button)
		{
			switch(button)
			{
				case 0:
					firing = true;
					break;
				case 1:
					this.NextWeapon();
					break;
				case 2:
					this.PreviousWeapon();
					break;
			}
		}

		/// <summary>
		/// Processes joystick button up.
		/// </summary>
		/// <param name="button">The button number that was pressed.</param>
		protected override void JoyButtonUp(int button)
		{
			if(button == 0)
			{
				firing = false;
			}
		}

		/// <summary>
		/// Selects the next weapon.
		/// </summary>
		private void NextWeapon()
		{
			player.NextWeapon();
			GameObjectLoader.Bloops[1].Play(0, BufferPlayFlags.Default);
		}

		/// <summary>
		/// Selects the previous weapon
		/// </summary>
		private void PreviousWeapon()
		{
			player.PreviousWeapon();
			GameObjectLoader.Bloops[2].Play(0, BufferPlayFlags.Default);
		}

		/// <summary>
		/// Called to create new projectiles when a ship fires.
		/// </summary>
		private void DoFire()
		{
			float time = timer.Time();

			foreach(Spaceship ship in ships)
			{
				// The player fires only while fire is held, but every other ship is asked every
				// frame.
				if(firing || (ship != player))
				{
					// Null means the ship produced no shot this frame.
					Projectile[] fired = ship.Fire(time);
				
					if(fired != null)
					{
						foreach(Projectile p in fired)
						{
							projectiles.Add(p);
						}
					}
				}
			}	
		}

		/// <summary>
		/// Checks all game objects to see if they are out of bounds or destroyed.
		/// Removes them if they are.
		/// </summary>
		/// <param name="list">The list to check.</param>
		private void CheckValidity(ArrayList list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				GameObject o = (GameObject)list[i];

				// Destroy actions run only for destroyed objects, so things leaving the bounds
				// drop out with no sound or powerup.
				if(o.Destroyed)
				{
					this.PerformDestroyActions(o);
				}

				// Only Y is bounded. -750 leaves room above the -500 spawn line and the wave
				// offsets, and 300 lies past the player's 240 clamp, so the player is never
				// removed for position.
				if(o.Destroyed || o.Y < -750 || o.Y > 300)
				{
					list.RemoveAt(i);
					// Step back so the element that shifted into slot i is not skipped.
					i--;
				}
			}
		}

		/// <summary>
		/// Performs additional actions when a game object dies.
		/// </summary>
		/// <param name="o">The game object.</param>
		private void PerformDestroyActions(GameObject o)
		{
			if(o is Spaceship)
			{
				GameObjectLoader.Explosions[random.Next(GameObjectLoader.Explosions.Length)].Play(0, BufferPlayFlags.Default);
				// One in five non-player ship deaths drops a random powerup at the wreck's
				// position.
				if(random.Next(5) == 0 && (o != player))
				{
					// spawn a powerup
					Powerup p = GameObjectLoader.RandomPowerup();
					p.X = o.X;
					p.Y = o.Y;
					powerups.Add(p);
				}
			}
			else if(o is Powerup)
			{
				GameObjectLoader.Bloops[0].Play(0, BufferPlayFlags.Default);
			}
		}

		/// <summary>
		/// Generates an enemy wave. Always creates a wave, and calculates
		/// the next wave to create.
		/// </summary>
		private void GenerateEnemyWave()
		{
			// Next(3, 7) excludes 7, so the next wave comes 3 to 6 whole seconds from now.
			nextwave = timer.Time() + random.Next(3, 7);
			Spaceship[] enemies = null;

			// Covers 0..4, one value per case, so enemies is never left null.
			switch(random.Next(0, 5))
			{
					// single enemy
				case 0:
					enemies = new Spaceship[1];
					// Any of the enemy templates may be picked. Later ships
					// in each case are cloned after enemies[0] is placed.
					enemies[0] = (Spaceship)GameObjectLoader.Enemies[random.Next(GameObjectLoader.Enemies.Length)].Clone();
					enemies[0].X = random.Next(-320, 320);
					enemies[0].Y = -500;
					enemies[0].VY = 200;
					break;

					// 2 random ships
				case 1:
					enemies = new Spaceship[2];
					enemies[0] = (Spaceship)GameObjectLoader.Enemies[random.Next(GameObjectLoader.Enemies.Length)].Clone();
					enemies[0].X = random.Next(-320, 320);
					enemies[0].Y = -500;
					enemies[0].VY = 200;
					enemies[1] = (Spaceship)enemies[0].Clone();
					enemies[1].X = random.Next(-320, 320);
					break;

					// matched 2 ships
				case 2:
					enemies = new Spaceship[3];
					enemies[0] = (Spaceship)GameObjectLoader.Enemies[random.Next(GameObjectLoader.Enemies.Length)].Clone();
					enemies[0].X = random.Next(-320, 320);
					enemies[0].Y = -500;
					enemies[0].VY = 200;
					enemies[1] = (Spaceship)enemies[0].Clone();
					// A row of three 100 apart to the right, so the last can start as far as
					// x=519, beyond the player's range.
					enemies[1].X += 100;
					enemies[2] = (Spaceship)enemies[1].Clone();
					enemies[2].X += 100;
					break;

					// tri v
				case 3:
					enemies = new Spaceship[3];
					enemies[0] = (Spaceship)GameObjectLoader.Enemies[random.Next(GameObjectLoader.Enemies.Length)].Clone();
					enemies[0].X = random.Next(-320, 320);
					enemies[0].Y = -500;
					enemies[0].VY = 200;
					enemies[1] = (Spaceship)enemies[0].Clone();
					// V shape: wings set 100 to each side and 100 back from the leader.
					enemies[1].X += 100;
					enemies[1].Y -= 100;
					enemies[2] = (Spaceship)enemies[0].Clone();
					enemies[2].X -= 100;
					enemies[2].Y -= 100;
					break;

					// swarm
				case 4:
					enemies = new Spaceship[6];
					enemies[0] = (Spaceship)GameObjectLoader.Enemies[random.Next(GameObjectLoader.Enemies.Length)].Clone();
					enemies[0].X = random.Next(-320, 320);
					enemies[0].Y = -500;
					enemies[0].VY = 200;
					enemies[1] = (Spaceship)enemies[0].Clone();
					enemies[1].X = random.Next(-320, 320);
					enemies[2] = (Spaceship)enemies[0].Clone();
					enemies[2].X = random.Next(-320, 320);
					enemies[3] = (Spaceship)enemies[0].Clone();
					enemies[3].X = random.Next(-320, 320);
					enemies[4] = (Spaceship)enemies[0].Clone();
					enemies[4].X = random.Next(-320, 320);
					enemies[5] = (Spaceship)enemies[0].Clone();
					enemies[5].X = random.Next(-320, 320);
					break;
			}

			// add...
			foreach(Spaceship s in enemies)
			{
				ships.Add(s);
			}
		}

		/// <summary>
		/// Performs collision detection.
		/// </summary>
		private void DoCollisions()
		{
			// calculate all our bounding spheres
			foreach(GameObject o in ships)
			{
				// All bounds are computed first so every pair is tested against this frame's
				// positions.
				o.CalculateBounding();
			}
			foreach(GameObject o in projectiles)
			{
				o.CalculateBounding();
			}
			foreach(GameObject o in powerups)
			{
				o.CalculateBounding();
			}

			// check collisions
			foreach(Spaceship s in ships)
			{
				// A ship destroyed earlier in this pass deals and takes no more hits, but the
				// player still collects powerups below.
				if(!s.Destroyed)
				{
					// check against projectiles
					foreach(Projectile p in projectiles)
					{
						// can't collide with something you own,
						// or something that's destroyed
						if((p.Destroyed == false) && (s.Destroyed == false) && s != p.Owner)
						{
							// apply health damage
							if(s.Collide(p))
							{
								this.Collide(s, p);
							}
						}
					}

					// check against ships
					foreach(Spaceship s2 in ships)
					{
						// Each pair is visited from both sides, and the second visit only applies
						// if both survived the first.
						if((s2.Destroyed == false) && s != s2)
						{
							// apply damage
							if(s.Collide(s2))
							{
								this.Collide(s, s2);
							}
						}
					}
				}
					
				// check against powerups (if this is the player ship)
				if(s == player)
				{
					foreach(Powerup p in powerups)
					{
						if(p.Destroyed == false)
						{
							// apply powerup effects
							if(s.Collide(p))
							{
								this.Collide(s, p);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs the collision logic between a ship and a projectile.
		/// </summary>
		/// <param name="s">The ship.</param>
		/// <param name="p">The projectile.</param>
		private void Collide(Spaceship s, Projectile p)
		{
			// Only hits involving the player count, so enemy shots pass through other enemies and
			// are not used up.
			if((s == player) || (p.Owner == player))
			{
				// subtract appropriate health
				s.Energy -= p.Damage;
				p.Destroyed = true;

				// update score if needed
				if(s.Destroyed)
				{
					// With scoremod 2, a ship worth 10 adds 20 to the shooter's score.
					p.Owner.Score += s.Score*this.scoremod;
				}
			}
		}

		/// <summary>
		/// Performs the colision logic between 2 ships.
		/// </summary>
		/// <param name="s1">The first ship.</param>
		/// <param name="s2">The second ship.</param>
		private void Collide(Spaceship s1, Spaceship s2)
		{
			if((s1 == player) || (s2 == player))
			{
				// take damage
				float d1 = s1.Energy*2;
				// Both damages come from the energies before either changes, so the result does
				// not depend on order. Player 100 against enemy 30 leaves the player 40 and the
				// enemy -170.
				float d2 = s2.Energy*2;
				s2.Energy -= d1;
				s1.Energy -= d2;

				// update score if needed
				int score1 = s1.Score;
				// Scores are read before either award, so each ship gains the other's score from
				// before this collision.
				int score2 = s2.Score;
				if(s1.Destroyed)
				{
					s2.Score += score1*this.scoremod;
				}
				if(s2.Destroyed)
				{
					s1.Score += score2*this.scoremod;
				}
			}
		}

		/// <summary>
		/// Performs a ship/powerup collision.
		/// </summary>
		/// <param name="s">The ship.</param>
		/// <param name="p">The powerup.</param>
		private void Collide(Spaceship s, Powerup p)
		{
			// apply powerup and remove it
			p.DoPowerup(s);
			// Marked Destroyed so it is not applied again and CheckValidity removes it with a
			// sound.
			p.Destroyed = true;
		}

		/// <summary>
		/// Checks score and determines if the player has won the game.
		/// </summary>
		/// <param name="s">The player ship.</param>
		/// <returns>True if game won, false otherwise.</returns>
		private bool CheckScore(Spaceship s)
		{
			// 500 points
			if(s.Score >= 500 && !this.CheckDead(s))
			{
				// Target score is 500, but reaching it on the frame energy hits zero still counts
				// as dead.
				this.win = true;
			}

			return win;
		}

		/// <summary>
		/// Checks player ship to see if the game is lost.
		/// </summary>
		/// <param name="s">The player ship.</param>
		/// <returns>True if the player is dead, false otherwise.</returns>
		private bool CheckDead(Spaceship s)
		{
			// no more energy
			if(s.Energy <= 0)
			{
				// Once set, dead stays true, and ProcessFrame then keeps the game paused until N
				// restarts it.
				this.dead = true;
				GameObjectLoader.Bloops[3].Play(0, BufferPlayFlags.Default);
			}

			return dead;
		}

		/// <summary>
		/// Custom property that pauses/unpauses the game.
		/// </summary>
		public bool Paused
		{
			set
			{
				// if we're pausing, pause the music...
				if(value && !paused)
				{
					// Pausing the timer keeps paused time out of Time(), so wave and firing times
					// stay in step after resuming.
					timer.Pause();
					GameObjectLoader.Music[0].Stop();
				}

				// if we're unpausing, resume the music where it left off
				if(!value && paused)
				{
					timer.Unpause();
					GameObjectLoader.Music[0].Play(0, BufferPlayFlags.Looping);
				}

				// Set after the checks, which compare against the previous value, so setting the
				// same value twice does nothing.
				paused = value;
			}
			get
			{
				return paused;
			}
		}
	}
}

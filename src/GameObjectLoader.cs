/*
 * Holds the game's shared ship and projectile instances, Direct3D textures and DirectSound buffers
 * as static fields, and fills them for one of three visual themes chosen by a spriteset number.
 * LoadEverything loads textures, then sounds, then configures the ships and projectiles. That
 * order is required because the object setup reads elements of the texture arrays by index. Each
 * reload reuses the same ship and projectile instances rather than creating new ones, and frees
 * the media it is about to replace. RandomPowerup picks a powerup type from a fixed weighting.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

namespace Frameworkv3
{
	 public class GameObjectLoader
	 {
		  /// <summary>
		  /// One player and six enemy instances live for the whole program. LoadObjects
		  /// reconfigures these same objects on every load instead of replacing them, so any code
		  /// holding a reference to one sees the new theme.
		  /// </summary>
		  public static Spaceship Player = new Spaceship(100, 200, 1, 0);
		  public static Spaceship Enemy0 = new Spaceship(5, 0, 0, 10);
		  public static Spaceship Enemy1 = new Spaceship(10, 0, 0, 15);
		  public static Spaceship Enemy2 = new Spaceship(15, 0, 0, 20);
        public static Spaceship Enemy3 = new Spaceship(5, 0, 0, 10);
        public static Spaceship Enemy4 = new Spaceship(10, 0, 0, 15);
        public static Spaceship Enemy5 = new Spaceship(15, 0, 0, 20);
		  /// <summary>
		  /// Static field initialisers run in declaration order, so Enemy0 to Enemy5 already exist
		  /// when this array is built. It holds those same objects, not copies, so changes made
		  /// through the array or a named field are visible through both. It is built only once, so
		  /// assigning a new object to a named field later would not update the array.
		  /// </summary>
		  public static Spaceship[] Enemies = {Enemy0, Enemy1, Enemy2, Enemy3, Enemy4, Enemy5}; 

		  /// <summary>
		  /// Single shared projectile instances whose texture and scale are set per theme by
		  /// LoadObjects.
		  /// </summary>
		  public static Projectile Laser = new Projectile();
		  public static Projectile Plasma = new Projectile();
		  public static Projectile Missile = new Projectile();

        public static Projectile BubbleLaser = new Projectile();
        public static Projectile BubblePlasma = new Projectile();
        public static Projectile BubbleMissile = new Projectile();

        /// <summary>
        /// Every texture array is null until LoadTextures runs with a theme from 1 to 3. Their
        /// lengths differ by theme (ShipTextures has 3, 7 or 6 elements), so index them only within
        /// the current theme's length.
        /// </summary>
        public static Texture[] GameScreens;

        public static Texture[] ShipTextures;
		  public static Texture[] ProjectileTextures;
		  public static Texture[] PowerupTextures;
        public static Texture[] PowerBars;

        public static Texture[] BubbleProjectileTextures;
        public static Texture[] ShipTexturesB; 

        /// <summary>
        /// Sound buffers filled by LoadSounds; like the texture arrays they stay null until the
        /// first load with a valid theme.
        /// </summary>
        public static SecondaryBuffer[] Bloops;
		  public static SecondaryBuffer[] FiringSounds;
		  public static SecondaryBuffer[] Explosions;
        public static SecondaryBuffer[] Music;  

        public static void LoadEverything(int spriteset, int speedset, int sizeset)
        {
            // Textures must be loaded before LoadObjects, which assigns elements of ShipTextures,
            // ShipTexturesB, ProjectileTextures and BubbleProjectileTextures. Calling LoadObjects
            // first on a fresh start would dereference null arrays. The same spriteset goes to all
            // three steps, so the object setup indexes arrays built for its own theme.
            LoadTextures(spriteset);
            LoadSounds(spriteset);
            LoadObjects(spriteset, speedset, sizeset);
        }

        /// <summary>
        /// Only spriteset values 1 to 3 set anything, and they first drop the ships' weapons from
        /// the previous load. Any other value leaves every object as it was. The player's speed and
        /// size are the only values taken from speedset and sizeset.
        /// </summary>
        public static void LoadObjects(int spriteset, int speedset, int sizeset) // 1 is normal, 2 is BB, 3 is MLP
        {
            if (spriteset >= 1 && spriteset <= 3)
            {
                Player.ClearWeapons();
                foreach (Spaceship enemy in Enemies)
                {
                    enemy.ClearWeapons();
                }
            }

            // speedset maps to the player's Speed: 2 gives 400, 3 gives 50, and any other value,
            // such as 0 or 1, gives 200. The value is computed even when spriteset is out of
            // range, and is then left unused.
            float speed;
            if (speedset == 2)
            {
                speed = 400;
            }
            else if (speedset == 3)
            {
                speed = 50;
            }
            else
            {
                speed = 200;
            }
            
            // Theme 1 reads only indices 0 to 2, matching its three-element ship arrays. Enemy0,
            // Enemy1 and Enemy4 share index 1, and Enemy2, Enemy3 and Enemy5 share index 2.
            if (spriteset == 1)
            {
                Player.Texture = ShipTextures[0];
                Player.FireTexture = ShipTexturesB[0];
                // sizeset picks the player's PSize with the same 2 / 3 / other pattern as speed.
                // In this theme 2 gives 1, 3 gives 0.05 and anything else 0.25, while themes 2 and
                // 3 use 3, 0.5 and 1.
                if (sizeset == 2)
                {
                    Player.PSize = 1;
                }
                else if (sizeset == 3)
                {
                    Player.PSize = 0.05f;
                }
                else
                {
                    Player.PSize = 0.25f;
                }
                Player.Speed = speed;
                Player.Center();
                Player.AddWeapon(new LaserWeapon());

                Enemy0.Texture = ShipTextures[1];
                Enemy0.FireTexture = ShipTexturesB[1];
                Enemy0.Scale = 0.25f;
                Enemy0.Center();
                // Every enemy gets an angle of π, half a turn, while the player's Angle is not set
                // anywhere in this method.
                Enemy0.Angle = (float)Math.PI;
                Enemy0.AddWeapon(new LaserWeapon());
                
                Enemy1.Texture = ShipTextures[1];
                Enemy1.FireTexture = ShipTexturesB[1];
                Enemy1.Scale = 0.25f;
                Enemy1.Center();
                Enemy1.Angle = (float)Math.PI;
                Enemy1.AddWeapon(new PlasmaWeapon());
                
                Enemy2.Texture = ShipTextures[2];
                Enemy2.FireTexture = ShipTexturesB[2];
                Enemy2.Scale = 0.25f;
                Enemy2.Center();
                Enemy2.Angle = (float)Math.PI;
                Enemy2.AddWeapon(new LaserSpreadWeapon());

                Enemy3.Texture = ShipTextures[2];
                Enemy3.FireTexture = ShipTexturesB[2];
                Enemy3.Scale = 0.25f;
                Enemy3.Center();
                Enemy3.Angle = (float)Math.PI;
                Enemy3.AddWeapon(new LaserWeapon());

                Enemy4.Texture = ShipTextures[1];
                Enemy4.FireTexture = ShipTextures[1];
                Enemy4.Scale = 0.25f;
                Enemy4.Center();
                Enemy4.Angle = (float)Math.PI;
                Enemy4.AddWeapon(new PlasmaWeapon());

                Enemy5.Texture = ShipTextures[2];
                Enemy5.FireTexture = ShipTextures[2];
                Enemy5.Scale = 0.25f;
                Enemy5.Center();
                Enemy5.Angle = (float)Math.PI;
                Enemy5.AddWeapon(new LaserSpreadWeapon());

                // Each projectile takes a fixed texture index: 0 for Laser, 1 for Plasma and 2 for
                // Missile. The Bubble variants use the same indices into BubbleProjectileTextures.
                // In this theme Missile is drawn at 0.3, smaller than the others at 0.5.
                Laser.Texture = ProjectileTextures[0];
                Laser.Scale = 0.5f;
                Laser.Center();
                
                Plasma.Texture = ProjectileTextures[1];
                Plasma.Scale = 0.5f;
                Plasma.Center();
                
                Missile.Texture = ProjectileTextures[2];
                Missile.Scale = 0.3f;
                Missile.Center();

                BubbleLaser.Texture = BubbleProjectileTextures[0];
                BubbleLaser.Scale = 0.5f;
                BubbleLaser.Center();

                BubblePlasma.Texture = BubbleProjectileTextures[1];
                BubblePlasma.Scale = 0.5f;
                BubblePlasma.Center();

                BubbleMissile.Texture = BubbleProjectileTextures[2];
                BubbleMissile.Scale = 0.3f;
                BubbleMissile.Center();
            }
            else if (spriteset == 2)
            {
                // Theme 2 gives each enemy its own texture pair, using all seven entries of its
                // arrays. It also arms Enemy3 to Enemy5 with the DoublePlasma, DoubleMissile and
                // Anihilator weapons.
                Player.Texture = ShipTextures[0];
                Player.FireTexture = ShipTexturesB[0];
                if (sizeset == 2)
                {
                    Player.PSize = 3;
                }
                else if (sizeset == 3)
                {
                    Player.PSize = 0.5f;
                }
                else
                {
                    Player.PSize = 1;
                }
                Player.Speed = speed;
                Player.Center();
                Player.AddWeapon(new LaserWeapon());

                Enemy0.Texture = ShipTextures[1];
                Enemy0.FireTexture = ShipTexturesB[1];
                Enemy0.Scale = 1;
                Enemy0.Center();
                Enemy0.Angle = (float)Math.PI;
                Enemy0.AddWeapon(new LaserWeapon());

                Enemy1.Texture = ShipTextures[2];
                Enemy1.FireTexture = ShipTexturesB[2];
                Enemy1.Scale = 1;
                Enemy1.Center();
                Enemy1.Angle = (float)Math.PI;
                Enemy1.AddWeapon(new PlasmaWeapon());

                Enemy2.Texture = ShipTextures[3];
                Enemy2.FireTexture = ShipTexturesB[3];
                Enemy2.Scale = 1;
                Enemy2.Center();
                Enemy2.Angle = (float)Math.PI;
                Enemy2.AddWeapon(new LaserSpreadWeapon());

                Enemy3.Texture = ShipTextures[4];
                Enemy3.FireTexture = ShipTexturesB[4];
                Enemy3.Scale = 1;
                Enemy3.Center();
                Enemy3.Angle = (float)Math.PI;
                Enemy3.AddWeapon(new DoublePlasmaWeapon());

                Enemy4.Texture = ShipTextures[5];
                Enemy4.FireTexture = ShipTexturesB[5];
                Enemy4.Scale = 1;
                Enemy4.Center();
                Enemy4.Angle = (float)Math.PI;
                Enemy4.AddWeapon(new DoubleMissileWeapon());

                Enemy5.Texture = ShipTextures[6];
                Enemy5.FireTexture = ShipTexturesB[6];
                Enemy5.Scale = 1;
                Enemy5.Center();
                Enemy5.Angle = (float)Math.PI;
                Enemy5.AddWeapon(new AnihilatorWeapon());

                // In this theme projectiles are drawn at scale 1 and the bubble variants at double
                // scale, 2.
                Laser.Texture = ProjectileTextures[0];
                Laser.Scale = 1;
                Laser.Center();
                
                Plasma.Texture = ProjectileTextures[1];
                Plasma.Scale = 1;
                Plasma.Center();
                
                Missile.Texture = ProjectileTextures[2];
                Missile.Scale = 1;
                Missile.Center();

                BubbleLaser.Texture = BubbleProjectileTextures[0];
                BubbleLaser.Scale = 2;
                BubbleLaser.Center();

                BubblePlasma.Texture = BubbleProjectileTextures[1];
                BubblePlasma.Scale = 2;
                BubblePlasma.Center();

                BubbleMissile.Texture = BubbleProjectileTextures[2];
                BubbleMissile.Scale = 2;
                BubbleMissile.Center();
            }
            else if (spriteset == 3)
            {
                // Theme 3 uses theme 2's weapons and player sizes, but its ship arrays have only
                // six entries. Enemy4 and Enemy5 therefore both use index 5, since index 6 would
                // be out of range.
                Player.Texture = ShipTextures[0];
                Player.FireTexture = ShipTexturesB[0];
                if (sizeset == 2)
                {
                    Player.PSize = 3;
                }
                else if (sizeset == 3)
                {
                    Player.PSize = 0.5f;
                }
                else
                {
                    Player.PSize = 1;
                }
                Player.Speed = speed;
                Player.Center();
                Player.AddWeapon(new LaserWeapon());

                Enemy0.Texture = ShipTextures[1];
                Enemy0.FireTexture = ShipTexturesB[1];
                Enemy0.Scale = 1;
                Enemy0.Center();
                Enemy0.Angle = (float)Math.PI;
                Enemy0.AddWeapon(new LaserWeapon());

                Enemy1.Texture = ShipTextures[2];
                Enemy1.FireTexture = ShipTexturesB[2];
                Enemy1.Scale = 1;
                Enemy1.Center();
                Enemy1.Angle = (float)Math.PI;
                Enemy1.AddWeapon(new PlasmaWeapon());

                Enemy2.Texture = ShipTextures[3];
                Enemy2.FireTexture = ShipTexturesB[3];
                Enemy2.Scale = 1;
                Enemy2.Center();
                Enemy2.Angle = (float)Math.PI;
                Enemy2.AddWeapon(new LaserSpreadWeapon());

                Enemy3.Texture = ShipTextures[4];
                Enemy3.FireTexture = ShipTexturesB[4];
                Enemy3.Scale = 1;
                Enemy3.Center();
                Enemy3.Angle = (float)Math.PI;
                Enemy3.AddWeapon(new DoublePlasmaWeapon());

                Enemy4.Texture = ShipTextures[5];
                Enemy4.FireTexture = ShipTexturesB[5];
                Enemy4.Scale = 1;
                Enemy4.Center();
                Enemy4.Angle = (float)Math.PI;
                Enemy4.AddWeapon(new DoubleMissileWeapon());

                Enemy5.Texture = ShipTextures[5];
                Enemy5.FireTexture = ShipTexturesB[5];
                Enemy5.Scale = 1;
                Enemy5.Center();
                Enemy5.Angle = (float)Math.PI;
                Enemy5.AddWeapon(new AnihilatorWeapon());

                // Projectile scales go back to theme 1's values, 0.5 for the laser and plasma
                // types and 0.3 for missiles.
                Laser.Texture = ProjectileTextures[0];
                Laser.Scale = 0.5f;
                Laser.Center();
                
                Plasma.Texture = ProjectileTextures[1];
                Plasma.Scale = 0.5f;
                Plasma.Center();
                
                Missile.Texture = ProjectileTextures[2];
                Missile.Scale = 0.3f;
                Missile.Center();
                
                Missile.Texture = ProjectileTextures[2];
                Missile.Scale = 0.3f;
                Missile.Center();

                BubbleLaser.Texture = BubbleProjectileTextures[0];
                BubbleLaser.Scale = 0.5f;
                BubbleLaser.Center();

                BubblePlasma.Texture = BubbleProjectileTextures[1];
                BubblePlasma.Scale = 0.5f;
                BubblePlasma.Center();

                BubbleMissile.Texture = BubbleProjectileTextures[2];
                BubbleMissile.Scale = 0.3f;
                BubbleMissile.Center();  
            }  
        }

		  /// <summary>
		  /// Frees the previous theme's textures, then builds every texture array for one theme. For
		  /// any spriteset other than 1 to 3, nothing is freed and the arrays keep their previous
		  /// contents, or stay null on the first call.
		  /// </summary>
		  private static void LoadTextures(int spriteset)
		  {
            // Disposal must happen before the fields are reassigned below. Once they point to new
            // arrays, the old textures can no longer be reached to free them. On the first call
            // every array is still null and is skipped.
            if (spriteset >= 1 && spriteset <= 3)
            {
                DisposeAll(ShipTextures, ShipTexturesB, ProjectileTextures, BubbleProjectileTextures, PowerupTextures, PowerBars, GameScreens);
            }
            if (spriteset == 1)
            {
                // Each LoadTexture call creates its own texture. ShipTextures and ShipTexturesB
                // therefore hold distinct objects even where they load the same file, and each one
                // is disposed once on the next reload.
                ShipTextures = new Texture[3];
                ShipTextures[0] = LoadTexture("res/ship1.bmp");
                ShipTextures[1] = LoadTexture("res/ship2.bmp");
                ShipTextures[2] = LoadTexture("res/ship3.bmp");

                ShipTexturesB = new Texture[3];
                ShipTexturesB[0] = LoadTexture("res/ship1.bmp");
                ShipTexturesB[1] = LoadTexture("res/ship2.bmp");
                ShipTexturesB[2] = LoadTexture("res/ship3.bmp");
                
                ProjectileTextures = new Texture[3];
                ProjectileTextures[0] = LoadTexture("res/laser.bmp");
                ProjectileTextures[1] = LoadTexture("res/plasma.bmp");
                ProjectileTextures[2] = LoadTexture("res/missile.bmp");

                BubbleProjectileTextures = new Texture[3];
                BubbleProjectileTextures[0] = LoadTexture("res/laser.bmp");
                BubbleProjectileTextures[1] = LoadTexture("res/plasma.bmp");
                BubbleProjectileTextures[2] = LoadTexture("res/missile.bmp");
                
                PowerupTextures = new Texture[4];
                PowerupTextures[0] = LoadTexture("res/powerup1.bmp");
                PowerupTextures[1] = LoadTexture("res/powerup2.bmp");
                PowerupTextures[2] = LoadTexture("res/powerup3.bmp");
                PowerupTextures[3] = LoadTexture("res/powerup4.bmp");

                PowerBars = new Texture[2];
                PowerBars[0] = LoadTexture("res/barred.bmp");
                PowerBars[1] = LoadTexture("res/barblue.bmp");
                
                // Indices 0 and 1 load the same two screens in every theme; only index 2, the
                // background, changes.
                GameScreens = new Texture[3];
                GameScreens[0] = LoadTexture("res/help.bmp");
                GameScreens[1] = LoadTexture("res/startup.bmp");
                GameScreens[2] = LoadTexture("res/OGbg.png");
            }
            else if (spriteset == 2)
            {
                // Each entry of the B array pairs with the ship image at the same index, and
                // LoadObjects assigns it as that ship's FireTexture.
                ShipTextures = new Texture[7];
                ShipTextures[0] = LoadTexture("res/BB/Character1.png");
                ShipTextures[1] = LoadTexture("res/BB/Enemy1.png");
                ShipTextures[2] = LoadTexture("res/BB/Enemy2.png");
                ShipTextures[3] = LoadTexture("res/BB/Enemy3.png");
                ShipTextures[4] = LoadTexture("res/BB/Enemy4.png");
                ShipTextures[5] = LoadTexture("res/BB/Enemy5.png");
                ShipTextures[6] = LoadTexture("res/BB/Enemy6.png");

                ShipTexturesB = new Texture[7];
                ShipTexturesB[0] = LoadTexture("res/BB/Character1b.png");
                ShipTexturesB[1] = LoadTexture("res/BB/Enemy1b.png");
                ShipTexturesB[2] = LoadTexture("res/BB/Enemy2b.png");
                ShipTexturesB[3] = LoadTexture("res/BB/Enemy3b.png");
                ShipTexturesB[4] = LoadTexture("res/BB/Enemy4b.png");
                ShipTexturesB[5] = LoadTexture("res/BB/Enemy5b.png");
                ShipTexturesB[6] = LoadTexture("res/BB/Enemy6b.png");
                
                // Index order, not the number in the file name, decides the use: element 1
                // (Projectile3) becomes Plasma's texture and element 2 (Projectile2) becomes
                // Missile's.
                ProjectileTextures = new Texture[3];
                ProjectileTextures[0] = LoadTexture("res/BB/Projectile1.png");
                ProjectileTextures[1] = LoadTexture("res/BB/Projectile3.png");
                ProjectileTextures[2] = LoadTexture("res/BB/Projectile2.png");

                BubbleProjectileTextures = new Texture[3];
                BubbleProjectileTextures[0] = LoadTexture("res/BB/Bubble1.png");
                BubbleProjectileTextures[1] = LoadTexture("res/BB/Bubble2.png");
                BubbleProjectileTextures[2] = LoadTexture("res/BB/Bubble3.png");
                
                PowerupTextures = new Texture[4];
                PowerupTextures[0] = LoadTexture("res/BB/Powerup1.png");
                PowerupTextures[1] = LoadTexture("res/BB/Powerup2.png");
                PowerupTextures[2] = LoadTexture("res/BB/Powerup3.png");
                PowerupTextures[3] = LoadTexture("res/BB/Powerup4.png");

                PowerBars = new Texture[2];
                PowerBars[0] = LoadTexture("res/barred.bmp");
                PowerBars[1] = LoadTexture("res/barblue.bmp");
                
                GameScreens = new Texture[3];
                GameScreens[0] = LoadTexture("res/help.bmp");
                GameScreens[1] = LoadTexture("res/startup.bmp");
                GameScreens[2] = LoadTexture("res/BB/BBbg.png");
            }
            else if (spriteset == 3)
            {
                // Six entries here, one fewer than theme 2, which is why LoadObjects never reads
                // index 6 for theme 3.
                ShipTextures = new Texture[6];
                ShipTextures[0] = LoadTexture("res/MLP/Character.png");
                ShipTextures[1] = LoadTexture("res/MLP/Enemy1.png");
                ShipTextures[2] = LoadTexture("res/MLP/Enemy2.png");
                ShipTextures[3] = LoadTexture("res/MLP/Enemy3.png");
                ShipTextures[4] = LoadTexture("res/MLP/Enemy4.png");
                ShipTextures[5] = LoadTexture("res/MLP/Enemy5.png");

                ShipTexturesB = new Texture[6];
                ShipTexturesB[0] = LoadTexture("res/MLP/Character.png");
                ShipTexturesB[1] = LoadTexture("res/MLP/Enemy1.png");
                ShipTexturesB[2] = LoadTexture("res/MLP/Enemy2.png");
                ShipTexturesB[3] = LoadTexture("res/MLP/Enemy3.png");
                ShipTexturesB[4] = LoadTexture("res/MLP/Enemy4.png");
                ShipTexturesB[5] = LoadTexture("res/MLP/Enemy5.png");
                
                // Theme 3 reuses theme 1's projectile images for both the normal and the bubble
                // projectiles.
                ProjectileTextures = new Texture[3];
                ProjectileTextures[0] = LoadTexture("res/laser.bmp");
                ProjectileTextures[1] = LoadTexture("res/plasma.bmp");
                ProjectileTextures[2] = LoadTexture("res/missile.bmp");

                BubbleProjectileTextures = new Texture[3];
                BubbleProjectileTextures[0] = LoadTexture("res/laser.bmp");
                BubbleProjectileTextures[1] = LoadTexture("res/plasma.bmp");
                BubbleProjectileTextures[2] = LoadTexture("res/missile.bmp");
                
                PowerupTextures = new Texture[4];
                PowerupTextures[0] = LoadTexture("res/MLP/Powerup1.png");
                PowerupTextures[1] = LoadTexture("res/MLP/Powerup2.png");
                PowerupTextures[2] = LoadTexture("res/MLP/Powerup3.png");
                PowerupTextures[3] = LoadTexture("res/MLP/Powerup4.png");
                
                PowerBars = new Texture[2];
                PowerBars[0] = LoadTexture("res/barred.bmp");
                PowerBars[1] = LoadTexture("res/barblue.bmp");

                GameScreens = new Texture[3];
                GameScreens[0] = LoadTexture("res/help.bmp");
                GameScreens[1] = LoadTexture("res/startup.bmp");
                GameScreens[2] = LoadTexture("res/MLP/MLPbg.png");
            }
		  }

		  /// <summary>
		  /// Each theme gives every array the same length: 4 bloops, 7 firing sounds, 1 music track
		  /// and 3 explosions. Code that picks sounds by index relies on those lengths. The previous
		  /// theme's buffers are freed first; any other spriteset frees and loads nothing.
		  /// </summary>
		  private static void LoadSounds(int spriteset)
		  {
            if (spriteset >= 1 && spriteset <= 3)
            {
                DisposeAll(Bloops, FiringSounds, Music, Explosions);
            }
		    if (spriteset == 1)
            {
                // Index 3 is loaded from the BB folder in all three themes, so that file must
                // exist whichever theme is chosen.
                Bloops = new SecondaryBuffer[4];
                Bloops[0] = LoadSound("res/bloop1.wav");
                Bloops[1] = LoadSound("res/bloop2.wav");
                Bloops[2] = LoadSound("res/bloop3.wav");
                Bloops[3] = LoadSound("res/BB/Death.wav");
                for (int i = 0; i < Bloops.Length; i++)
                {
                    // DirectSound volume is in hundredths of a decibel, so -1000 plays 10 dB below
                    // the recorded level. The assignment is allowed because LoadSound creates
                    // every buffer with ControlVolume set.
                    Bloops[i].Volume = -1000;
                }
                
                FiringSounds = new SecondaryBuffer[7];
                FiringSounds[0] = LoadSound("res/laser1.wav");
                FiringSounds[1] = LoadSound("res/laser2.wav");
                FiringSounds[2] = LoadSound("res/laser3.wav");
                FiringSounds[3] = LoadSound("res/laser4.wav");
                FiringSounds[4] = LoadSound("res/laser5.wav");
                FiringSounds[5] = LoadSound("res/missile.wav");
                // Slots 5 and 6 load the same file into two separate buffers, which keeps the
                // seven-slot length the other themes also have.
                FiringSounds[6] = LoadSound("res/missile.wav");
                for (int i = 0; i < FiringSounds.Length; i++)
                {
                    FiringSounds[i].Volume = -1000;
                }

                Music = new SecondaryBuffer[1];
                Music[0] = LoadSound("res/OGMusic.wav");
                // -1500 sets the music 15 dB down, 5 dB quieter than the effects.
                Music[0].Volume = -1500;
                
                Explosions = new SecondaryBuffer[3];
                Explosions[0] = LoadSound("res/explosion1.wav");
                Explosions[1] = LoadSound("res/explosion2.wav");
                Explosions[2] = LoadSound("res/explosion3.wav");
                for (int i = 0; i < Explosions.Length; i++)
                {
                    Explosions[i].Volume = -1000;
                }
            }
            else if (spriteset == 2)
            {
                Bloops = new SecondaryBuffer[4];
                Bloops[0] = LoadSound("res/bloop1.wav");
                Bloops[1] = LoadSound("res/bloop2.wav");
                Bloops[2] = LoadSound("res/bloop3.wav");
                Bloops[3] = LoadSound("res/BB/Death.wav");
                for (int i = 0; i < Bloops.Length; i++)
                {
                    Bloops[i].Volume = -1000;
                }

                FiringSounds = new SecondaryBuffer[7];
                FiringSounds[0] = LoadSound("res/laser1.wav");
                FiringSounds[1] = LoadSound("res/laser2.wav");
                FiringSounds[2] = LoadSound("res/laser3.wav");
                FiringSounds[3] = LoadSound("res/laser4.wav");
                FiringSounds[4] = LoadSound("res/laser5.wav");
                FiringSounds[5] = LoadSound("res/missile.wav");
                // Slot 6 is the only firing sound that differs from theme 1.
                FiringSounds[6] = LoadSound("res/BB/Bubble.wav");
                for (int i = 0; i < FiringSounds.Length; i++)
                {
                    FiringSounds[i].Volume = -1000;
                }

                Music = new SecondaryBuffer[1];
                Music[0] = LoadSound("res/BB/Bobble.wav");
                Music[0].Volume = -1500;
                
                Explosions = new SecondaryBuffer[3];
                Explosions[0] = LoadSound("res/explosion1.wav");
                Explosions[1] = LoadSound("res/explosion2.wav");
                Explosions[2] = LoadSound("res/explosion3.wav");
                for (int i = 0; i < Explosions.Length; i++)
                {
                    Explosions[i].Volume = -1000;
                }
            }
            else if (spriteset == 3)
            {
                Bloops = new SecondaryBuffer[4];
                Bloops[0] = LoadSound("res/bloop1.wav");
                Bloops[1] = LoadSound("res/bloop2.wav");
                Bloops[2] = LoadSound("res/bloop3.wav");
                Bloops[3] = LoadSound("res/BB/Death.wav");
                for (int i = 0; i < Bloops.Length; i++)
                {
                    Bloops[i].Volume = -1000;
                }

                FiringSounds = new SecondaryBuffer[7];
                // Two files fill all seven slots, and each slot still gets its own buffer.
                FiringSounds[0] = LoadSound("res/MLP/SFX1.wav");
                FiringSounds[1] = LoadSound("res/MLP/SFX1.wav");
                FiringSounds[2] = LoadSound("res/MLP/SFX2.wav");
                FiringSounds[3] = LoadSound("res/MLP/SFX2.wav");
                FiringSounds[4] = LoadSound("res/MLP/SFX2.wav");
                FiringSounds[5] = LoadSound("res/MLP/SFX2.wav");
                FiringSounds[6] = LoadSound("res/MLP/SFX1.wav");
                for (int i = 0; i < FiringSounds.Length; i++)
                {
                    FiringSounds[i].Volume = -1000;
                }

                Music = new SecondaryBuffer[1];
                Music[0] = LoadSound("res/MLP/MLPMusic.wav");
                Music[0].Volume = -1500;
                
                Explosions = new SecondaryBuffer[3];
                Explosions[0] = LoadSound("res/explosion1.wav");
                Explosions[1] = LoadSound("res/explosion2.wav");
                Explosions[2] = LoadSound("res/explosion3.wav");
                for (int i = 0; i < Explosions.Length; i++)
                {
                    Explosions[i].Volume = -1000;
                }
            }
		  }

		  public static Texture LoadTexture(string filename)
		  {
            // Width, height and mip levels of 0 let the loader take the size from the file and
            // build a full mip chain. The managed pool keeps a copy that Direct3D can restore.
            // Pixels of exactly (255, 0, 255) become fully transparent through the colour key. A
            // failed load is not caught here.
            return TextureLoader.FromFile(Game.devices.Graphics, filename, 0, 0, 0, Usage.None, Format.Unknown, Pool.Managed, Filter.Linear, Filter.Linear, Color.FromArgb(255, 0, 255).ToArgb());
		  }

		  public static SecondaryBuffer LoadSound(string filename) 
		  {
            // ControlVolume must be true for the Volume assignments in LoadSounds to be permitted;
            // effects control is off. Each call creates a new buffer on the shared sound device.
            BufferDescription buffer = new BufferDescription();
            buffer.ControlEffects = false;
            buffer.ControlVolume = true;
			   return new SecondaryBuffer(filename, buffer, Game.devices.Sound);
		  }

		  /// <summary>
		  /// Frees every texture or sound buffer of the given arrays; null arrays, not yet loaded,
		  /// are skipped.
		  /// </summary>
		  private static void DisposeAll(params IDisposable[][] sets)
		  {
            // Arrays may be null but their elements may not: a null entry inside a non-null array
            // would throw when Dispose is called on it. The loaders above fill every slot, which
            // keeps this rule.
            foreach (IDisposable[] set in sets)
            {
                if (set != null)
                {
                    foreach (IDisposable resource in set)
                    {
                        resource.Dispose();
                    }
                }
            }
		  }

		  private static Random rand = new Random();

		  public static Powerup RandomPowerup()
		  {
		    // One shared Random, so drops made within the same clock tick still differ.
		    int roll = rand.Next(20);
		    // rand.Next(20) returns 0 to 19, so Energy takes 10 of the 20 outcomes (50%), Shield 3
		    // (15%), Speed 4 (20%) and Weapon 3 (15%). For example, a roll of 12 gives a
		    // ShieldPowerup and 13 gives a SpeedPowerup.
		    if (roll < 10)
		    {
			   return new EnergyPowerup();
		    }
		    else if (roll < 13)
		    {
			   return new ShieldPowerup();
		    }
		    else if (roll < 17)
		    {
			   return new SpeedPowerup();
		    }
		    else if (roll < 20)
		    {
			   return new WeaponPowerup();
		    }
		    return null;
		  }

	 }
}

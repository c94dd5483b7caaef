using System;
using Microsoft.DirectX.DirectSound;

namespace Frameworkv3
{
	/// <summary>
	/// A kind of gun. Firing plays its sound and sends clones of GameObjectLoader's projectile
	/// templates away from the ship along the way it faces: Angle 0 fires up the screen, toward
	/// negative Y.
	/// </summary>
	public abstract class Weapon
	{
		private string name;
		private float delay;		// seconds between two shots
		private int sound;			// index into GameObjectLoader.FiringSounds

		protected Weapon(string name, float delay, int sound)
		{
			this.name = name;
			this.delay = delay;
			this.sound = sound;
		}

		public string Name
		{
			get { return name; }
		}

		public float Delay
		{
			get { return delay; }
		}

		public Projectile[] Fire(Spaceship ship)
		{
			GameObjectLoader.FiringSounds[sound].Play(0, BufferPlayFlags.Default);
			return Shots(ship);
		}

		/// <summary>
		/// The new shots of one firing.
		/// </summary>
		protected abstract Projectile[] Shots(Spaceship ship);

		/// <summary>
		/// One shot from the ship's X, Y, set off sideways by offset and turned from the ship's
		/// heading by spread radians.
		/// </summary>
		protected Projectile Shot(Projectile template, Spaceship ship, int damage, float speed, float offset, float spread)
		{
			Projectile p = (Projectile)template.Clone();
			float heading = ship.Angle + spread;
			p.Owner = ship;
			p.Damage = damage;
			p.X = ship.X + offset*(float)Math.Cos(ship.Angle);
			p.Y = ship.Y + offset*(float)Math.Sin(ship.Angle);
			p.Angle = heading;
			p.VX = speed*(float)Math.Sin(heading);
			p.VY = -speed*(float)Math.Cos(heading);
			return p;
		}
	}
}

namespace Frameworkv3
{
	/// <summary>
	/// One laser straight ahead.
	/// </summary>
	public class LaserWeapon : Weapon
	{
		public LaserWeapon() : base("Laser", 0.3f, 0)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Laser, ship, 5, 500, 0, 0) };
		}
	}
}

/*
 * Fires three laser shots that differ only in the last argument, -0.25, 0 and 0.25, giving the
 * three distinct paths the tests require, with firing sound 4.
 */
namespace Frameworkv3
{
	/// <summary>
	/// Three lasers fanned out.
	/// </summary>
	public class LaserSpreadWeapon : Weapon
	{
		public LaserSpreadWeapon() : base("Laser Spread", 0.3f, 4)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Laser, ship, 25, 500, 0, -0.25f), Shot(GameObjectLoader.Laser, ship, 25, 500, 0, 0), Shot(GameObjectLoader.Laser, ship, 25, 500, 0, 0.25f) };
		}
	}
}

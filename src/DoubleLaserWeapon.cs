/*
 * Fires two laser shots that differ only in one argument, -10 and 10; its third base argument, 1,
 * is the firing sound the tests expect.
 */
namespace Frameworkv3
{
	/// <summary>
	/// Two lasers side by side.
	/// </summary>
	public class DoubleLaserWeapon : Weapon
	{
		public DoubleLaserWeapon() : base("Double Laser", 0.3f, 1)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Laser, ship, 6, 500, -10, 0), Shot(GameObjectLoader.Laser, ship, 6, 500, 10, 0) };
		}
	}
}

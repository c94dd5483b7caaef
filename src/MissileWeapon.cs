/*
 * Fires one missile shot and plays firing sound 5, the same sound as the double missile.
 */
namespace Frameworkv3
{
	/// <summary>
	/// One missile straight ahead.
	/// </summary>
	public class MissileWeapon : Weapon
	{
		public MissileWeapon() : base("Missile", 0.6f, 5)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Missile, ship, 20, 350, 0, 0) };
		}
	}
}

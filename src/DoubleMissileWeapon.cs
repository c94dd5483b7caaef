/*
 * Fires two missile shots that differ only in one argument, -14 and 14, and shares firing sound 5
 * with the single missile weapon.
 */
namespace Frameworkv3
{
	/// <summary>
	/// Two missiles side by side.
	/// </summary>
	public class DoubleMissileWeapon : Weapon
	{
		public DoubleMissileWeapon() : base("Double Missile", 0.6f, 5)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Missile, ship, 22, 350, -14, 0), Shot(GameObjectLoader.Missile, ship, 22, 350, 14, 0) };
		}
	}
}

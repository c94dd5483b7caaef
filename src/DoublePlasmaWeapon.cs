namespace Frameworkv3
{
	/// <summary>
	/// Two plasma bolts side by side.
	/// </summary>
	public class DoublePlasmaWeapon : Weapon
	{
		public DoublePlasmaWeapon() : base("Double Plasma", 0.4f, 3)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Plasma, ship, 12, 400, -12, 0), Shot(GameObjectLoader.Plasma, ship, 12, 400, 12, 0) };
		}
	}
}

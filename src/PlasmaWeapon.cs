namespace Frameworkv3
{
	/// <summary>
	/// One plasma bolt straight ahead.
	/// </summary>
	public class PlasmaWeapon : Weapon
	{
		public PlasmaWeapon() : base("Plasma", 0.4f, 2)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.Plasma, ship, 10, 400, 0, 0) };
		}
	}
}

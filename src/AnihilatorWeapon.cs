namespace Frameworkv3
{
	/// <summary>
	/// The three bubble shots at once, fanned out.
	/// </summary>
	public class AnihilatorWeapon : Weapon
	{
		public AnihilatorWeapon() : base("Anihilator", 0.3f, 6)
		{
		}

		protected override Projectile[] Shots(Spaceship ship)
		{
			return new Projectile[] { Shot(GameObjectLoader.BubbleLaser, ship, 30, 500, 0, -0.2f), Shot(GameObjectLoader.BubblePlasma, ship, 30, 400, 0, 0), Shot(GameObjectLoader.BubbleMissile, ship, 30, 350, 0, 0.2f) };
		}
	}
}

/*
 * Game object that records its firing Spaceship (null by default) and an integer Damage, through
 * plain get/set properties.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Frameworkv3
{
	public class Projectile : GameObject
	{
		Spaceship owner = null;
		int damage; 

		public Projectile()
		{
		}

		public Spaceship Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public int Damage
		{
			get { return damage; }
			set { damage = value; }
		}
	}
}

/*
 * Base for pickups: sets VY to 50 and requires DoPowerup(Spaceship).
 */
using Microsoft.DirectX.Direct3D;

namespace Frameworkv3
{
	public abstract class Powerup : GameObject
	{
		public abstract void DoPowerup(Spaceship s);

		public Powerup()
		{
			VY = 50.0f;
		}
	}
}

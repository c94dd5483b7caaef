using System.Drawing;

namespace Frameworkv3
{
	/// <summary>
	/// Maps world points to the screen: the world point X, Y shows at the centre of a screen of
	/// the given size.
	/// </summary>
	public class Camera
	{
		private float width, height;
		private float x, y;

		public Camera(float width, float height) : this(width, height, 0, 0)
		{
		}

		public Camera(float width, float height, float x, float y)
		{
			this.width = width;
			this.height = height;
			this.x = x;
			this.y = y;
		}

		public PointF ToScreen(float worldx, float worldy)
		{
			return new PointF(worldx - x + width/2, worldy - y + height/2);
		}
	}
}

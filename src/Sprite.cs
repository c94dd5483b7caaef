using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace Frameworkv3
{
	/// <summary>
	/// A texture placed in the world. The anchor is the point of the scaled image, as a fraction
	/// of its size, that sits at X, Y and about which it turns by Angle.
	/// </summary>
	public class Sprite
	{
		private Texture texture;
		private Texture firetexture;	// shown by DrawFire: the ship with its flame
		private float x, y;
		private float xscale = 1.0f, yscale = 1.0f;
		private float xanchor = 0.0f, yanchor = 0.0f;
		private float angle = 0.0f;		// radians
		private Color color = Color.White;

		public Texture Texture
		{
			get { return texture; }
			set { texture = value; }
		}

		public Texture FireTexture
		{
			get { return firetexture; }
			set { firetexture = value; }
		}

		public float X
		{
			get { return x; }
			set { x = value; }
		}

		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// The texture's width in pixels.
		/// </summary>
		public float Width
		{
			get { return texture.GetLevelDescription(0).Width; }
		}

		public float Height
		{
			get { return texture.GetLevelDescription(0).Height; }
		}

		public float XScale
		{
			get { return xscale; }
			set { xscale = value; }
		}

		public float YScale
		{
			get { return yscale; }
			set { yscale = value; }
		}

		public float Scale
		{
			set { xscale = value; yscale = value; }
		}

		public float XAnchor
		{
			get { return xanchor; }
			set { xanchor = value; }
		}

		public float Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public void Center()
		{
			xanchor = 0.5f;
			yanchor = 0.5f;
		}

		public void Draw(Microsoft.DirectX.Direct3D.Sprite sprite, Camera camera)
		{
			Draw(sprite, camera, texture);
		}

		public void DrawFire(Microsoft.DirectX.Direct3D.Sprite sprite, Camera camera)
		{
			Draw(sprite, camera, firetexture);
		}

		private void Draw(Microsoft.DirectX.Direct3D.Sprite sprite, Camera camera, Texture image)
		{
			SizeF size = new SizeF(Width*xscale, Height*yscale);
			PointF anchor = new PointF(size.Width*xanchor, size.Height*yanchor);
			sprite.Draw2D(image, Rectangle.Empty, size, anchor, angle, camera.ToScreen(x, y), color);
		}
	}
}

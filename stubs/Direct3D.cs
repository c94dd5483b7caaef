// Stand-in for Managed DirectX 9 Direct3D, written for this game only: not the real library.
// It draws with GDI+ into a back buffer the size of the window and puts it on the window at
// Present. Only the members the game calls are here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware }
	[Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20 }
	public enum SwapEffect { Discard = 1 }
	public enum Format { Unknown = 0, X8R8G8B8 = 22 }
	public enum Cull { None = 1 }
	public enum BlendOperation { Add = 1 }
	public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6 }
	[Flags] public enum ClearFlags { Target = 1 }
	[Flags] public enum VertexFormats { Transformed = 4, Texture1 = 0x100 }
	public enum PrimitiveType { TriangleStrip = 5 }
	[Flags] public enum SpriteFlags { None = 0 }
	[Flags] public enum DrawTextFormat { Left = 0, Top = 0, Center = 1, Right = 2, VerticalCenter = 4 }
	public enum Usage { None = 0 }
	public enum Pool { Managed = 1 }
	public enum Filter { Linear = 3 }

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public int BackBufferCount;
		public Format BackBufferFormat;
		public int BackBufferWidth;
		public int BackBufferHeight;
	}

	/// <summary>
	/// Kept as set; GDI+ always culls nothing and blends by alpha.
	/// </summary>
	public class RenderStates
	{
		public Cull CullMode;
		public bool AlphaBlendEnable;
		public BlendOperation AlphaBlendOperation;
		public Blend DestinationBlend;
		public Blend SourceBlend;
		public bool ZBufferEnable;
	}

	public class CustomVertex
	{
		/// <summary>
		/// A vertex given in screen pixels with texture coordinates.
		/// </summary>
		public struct TransformedTextured
		{
			public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Texture1;
			public float X;
			public float Y;
			public float Z;
			public float Tu;
			public float Tv;
		}
	}

	public struct DisplayMode
	{
		public int Width;
		public int Height;
		public Format Format;
	}

	public class AdapterInformation
	{
		public DisplayMode[] SupportedDisplayModes;
	}

	public class Manager
	{
		/// <summary>
		/// One adapter with the common display modes.
		/// </summary>
		public static AdapterInformation[] Adapters = { new AdapterInformation { SupportedDisplayModes = new[] {
			Mode(640, 480), Mode(800, 600), Mode(1024, 768), Mode(1152, 864), Mode(1280, 960), Mode(1280, 1024) } } };

		private static DisplayMode Mode(int width, int height)
		{
			return new DisplayMode { Width = width, Height = height, Format = Format.X8R8G8B8 };
		}
	}

	public struct SurfaceDescription
	{
		public int Width;
		public int Height;
	}

	public class Texture : IDisposable
	{
		internal Bitmap Image;

		internal Texture(Bitmap image)
		{
			Image = image;
		}

		public SurfaceDescription GetLevelDescription(int level)
		{
			return new SurfaceDescription { Width = Image.Width, Height = Image.Height };
		}

		public void Dispose()
		{
			Image.Dispose();
		}
	}

	public class TextureLoader
	{
		/// <summary>
		/// Loads the image at its own size; pixels of exactly the colour key become transparent.
		/// </summary>
		public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
		{
			Bitmap image;
			using (Bitmap file = new Bitmap(srcFile))
			{
				image = new Bitmap(file);
			}
			image.MakeTransparent(Color.FromArgb(colorKey));
			return new Texture(image);
		}
	}

	public class Device : IDisposable
	{
		private Control window;
		internal Bitmap BackBuffer;
		private Texture texture;
		internal Graphics Canvas;

		public RenderStates RenderState = new RenderStates();
		public VertexFormats VertexFormat;

		// GDI+ never loses its device, so these two are never raised.
#pragma warning disable 67
		public event EventHandler DeviceLost;
		public event EventHandler DeviceReset;
#pragma warning restore 67
		public event EventHandler Disposing;
		public event CancelEventHandler DeviceResizing;

		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
		{
			window = renderWindow;
			CreateBackBuffer();
			window.Resize += new EventHandler(WindowResized);
		}

		private void CreateBackBuffer()
		{
			BackBuffer = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
			Canvas = Graphics.FromImage(BackBuffer);
		}

		/// <summary>
		/// A cancelled resize keeps the back buffer as it was.
		/// </summary>
		private void WindowResized(object sender, EventArgs e)
		{
			CancelEventArgs resizing = new CancelEventArgs();
			if (DeviceResizing != null)
				DeviceResizing(this, resizing);
			if (!resizing.Cancel)
			{
				Canvas.Dispose();
				BackBuffer.Dispose();
				CreateBackBuffer();
			}
		}

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			Canvas.Clear(color);
		}

		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		public void SetTexture(int stage, Texture texture)
		{
			this.texture = texture;
		}

		/// <summary>
		/// Draws the set texture stretched over the rectangle that the vertices span.
		/// </summary>
		public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData)
		{
			CustomVertex.TransformedTextured[] vertexes = (CustomVertex.TransformedTextured[])vertexStreamZeroData;
			Canvas.DrawImage(texture.Image, RectangleF.FromLTRB(vertexes.Min(v => v.X), vertexes.Min(v => v.Y), vertexes.Max(v => v.X), vertexes.Max(v => v.Y)));
		}

		/// <summary>
		/// Puts the back buffer on the window.
		/// </summary>
		public void Present()
		{
			using (Graphics screen = window.CreateGraphics())
			{
				screen.DrawImageUnscaled(BackBuffer, 0, 0);
			}
		}

		public void Dispose()
		{
			if (Disposing != null)
				Disposing(this, EventArgs.Empty);
			window.Resize -= new EventHandler(WindowResized);
			Canvas.Dispose();
			BackBuffer.Dispose();
		}
	}

	public class Sprite
	{
		private Device device;

		public Sprite(Device device)
		{
			this.device = device;
		}

		public void Begin(SpriteFlags flags)
		{
		}

		public void End()
		{
		}

		/// <summary>
		/// Draws the whole texture (the game always passes an empty source rectangle) at the given
		/// size, turned by the angle in radians about the rotation centre, which is measured in
		/// drawn pixels from the image's top left and lands on position. The colour tints the
		/// image and its alpha fades it.
		/// </summary>
		public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF rotationCenter, float rotationAngle, PointF position, Color color)
		{
			if (destinationSize.Width == 0 || destinationSize.Height == 0)
				return;
			Rectangle source = new Rectangle(Point.Empty, srcTexture.Image.Size);
			ColorMatrix tint = new ColorMatrix();
			tint.Matrix00 = color.R / 255f;
			tint.Matrix11 = color.G / 255f;
			tint.Matrix22 = color.B / 255f;
			tint.Matrix33 = color.A / 255f;
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(tint);

			Graphics canvas = device.Canvas;
			GraphicsState saved = canvas.Save();
			canvas.TranslateTransform(position.X, position.Y);
			canvas.RotateTransform(rotationAngle * 180.0f / (float)Math.PI);
			canvas.TranslateTransform(-rotationCenter.X, -rotationCenter.Y);
			canvas.ScaleTransform(destinationSize.Width / source.Width, destinationSize.Height / source.Height);
			canvas.DrawImage(srcTexture.Image, source, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
			canvas.Restore(saved);
			attributes.Dispose();
		}
	}

	public class Font
	{
		private Device device;
		private System.Drawing.Font font;

		public Font(Device device, System.Drawing.Font font)
		{
			this.device = device;
			this.font = font;
		}

		/// <summary>
		/// Draws the text in the rectangle, aligned as the format says; \n breaks the line.
		/// </summary>
		public void DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
		{
			StringFormat layout = new StringFormat();
			if ((format & DrawTextFormat.Center) != 0)
				layout.Alignment = StringAlignment.Center;
			else if ((format & DrawTextFormat.Right) != 0)
				layout.Alignment = StringAlignment.Far;
			if ((format & DrawTextFormat.VerticalCenter) != 0)
				layout.LineAlignment = StringAlignment.Center;
			using (SolidBrush brush = new SolidBrush(color))
			{
				device.Canvas.DrawString(text, font, brush, rect, layout);
			}
			layout.Dispose();
		}
	}
}

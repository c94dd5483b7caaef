using System.Drawing;
using System.Threading;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace Frameworkv3
{
	/// <summary>
	/// Help screen game state.
	/// </summary>
	public class GSS3KHelp : GameState
	{
		private bool done = false;		// state end flag
		private Texture helpscreen;		// help image
		private CustomVertex.TransformedTextured[] vertexes;	// and the geometry for it

		/// <summary>
		/// Constructor.
		/// </summary>
		public GSS3KHelp()
		{
			// load the help screen and details
			helpscreen = GameObjectLoader.GameScreens[0];
			// Same full-screen quad as the game screen. Z is left at the zero each array element
			// starts with.
			vertexes = new CustomVertex.TransformedTextured[4]; 
			vertexes[0].X = 0.0f;
			vertexes[0].Y = 0.0f;
			vertexes[0].Tu = 0.0f;
			vertexes[0].Tv = 0.0f;

			vertexes[1].X = 800.0f;
			vertexes[1].Y = 0.0f;
			vertexes[1].Tu = 1.0f;
			vertexes[1].Tv = 0.0f;

			vertexes[2].X = 0.0f;
			vertexes[2].Y = 600.0f;
			vertexes[2].Tu = 0.0f;
			vertexes[2].Tv = 1.0f;

			vertexes[3].X = 800.0f;
			vertexes[3].Y = 600.0f;
			vertexes[3].Tu = 1.0f;
			vertexes[3].Tv = 1.0f;
		}

		/// <summary>
		/// Called every frame to update the state.
		/// </summary>
		/// <returns>null if still processing, otherwise the game state
		/// to use next.</returns>
		public override GameStateChange ProcessFrame()
		{
			if(done)
			{
				return new GameStateChange(true, null);
			}

			// nothing to do here
			Thread.Sleep(1);
			// Sleeps a millisecond each frame, since nothing changes while help shows.
			return null;
		}

		/// <summary>
		/// Called every frame to render the state.
		/// </summary>
		protected override void CustomRender()
		{
			// start the scene
			Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
			Game.devices.Graphics.BeginScene();

			// set up our image geometry
			Game.devices.Graphics.SetTexture(0, helpscreen);
			Game.devices.Graphics.VertexFormat =
				CustomVertex.TransformedTextured.Format;

			// draw image
			Game.devices.Graphics.DrawUserPrimitives(PrimitiveType.TriangleStrip,
				2, vertexes);

			// end the scene and show what we've drawn
			Game.devices.Graphics.EndScene();
			Game.devices.Graphics.Present();
		}

		/// <summary>
		/// Called when a key is released.
		/// </summary>
		/// <param name="key"></param>
		protected override void KeyboardUp(Key key)
		{
			// Releasing any key, mouse button or joystick button closes help. The game screen was
			// paused before help opened and stays so until P is pressed.
			done = true;
		}

		/// <summary>
		/// Called when a mouse button is released.
		/// </summary>
		/// <param name="button"></param>
		protected override void MouseButtonUp(int button)
		{
			done = true;
		}

		/// <summary>
		/// Called when a joystick button is released.
		/// </summary>
		/// <param name="button"></param>
		protected override void JoyButtonUp(int button)
		{
			done = true;
		}
	}
}

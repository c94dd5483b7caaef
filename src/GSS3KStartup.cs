/*
 * Shows the second loaded game screen over an 800x600 area. After 3 timer units, or once any key,
 * mouse button or joystick button is released, it replaces itself with GSS3KIntro. The input
 * handlers only set done, which ProcessFrame reads on the next frame.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace Frameworkv3
{
    public class GSS3KStartup : GameState
    {
	private Timer timer;
	private Texture loadscreen;
	private bool done = false;
	/// <summary>
	/// Corners in pretransformed screen coordinates, ordered top-left, top-right, bottom-left,
	/// bottom-right, so a two-triangle strip covers the rectangle.
	/// </summary>
	private CustomVertex.TransformedTextured[] vertexes = null;

        public GSS3KStartup()
        {
	    loadscreen = GameObjectLoader.GameScreens[1];

	    vertexes = new CustomVertex.TransformedTextured[4];

	    vertexes[0].X = 0.0f;
	    vertexes[0].Y = 0.0f;
	    // Tu and Tv run from 0 to 1 across the corners, so the whole texture is stretched over the
	    // 800x600 area.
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
	    
	    timer = new Timer();
        }

	public override GameStateChange ProcessFrame()
	{
	    // Sleeping a millisecond while waiting keeps the loop from spinning at full speed.
	    if (timer.Time() < 3.0 && !done)
	    {
		Thread.Sleep(1);
		return null;
	    }
	    else
		return new GameStateChange(true, new GSS3KIntro());
	}

	protected override void CustomRender()
	{
	    Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0F, 0); 
	    Game.devices.Graphics.BeginScene();
	    
	    Game.devices.Graphics.SetTexture(0, loadscreen);
	    Game.devices.Graphics.VertexFormat = CustomVertex.TransformedTextured.Format;
	    // Four strip vertices give exactly two triangles, hence the count of 2.
	    Game.devices.Graphics.DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, vertexes);	

	    Game.devices.Graphics.EndScene();
	    Game.devices.Graphics.Present();
	}

	protected override void KeyboardUp(Key key)
	{
	    done = true;
	}

	protected override void MouseButtonUp(int button)
	{
	    done = true;
	}

	protected override void JoyButtonUp(int button)
	{
	    done = true;
	}
    }   
}

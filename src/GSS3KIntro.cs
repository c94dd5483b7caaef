/*
 * Types a fixed transmission message onto a black screen one character at a time, restarting a key
 * beep for each new character. ProcessFrame grows the message prefix on a timer schedule, and
 * CustomRender draws whatever prefix is current. Releasing any key, mouse button or joystick
 * button only sets done; the next ProcessFrame then replaces this state with GSS3KGame. Once the
 * full message is shown, it stays on screen until such input arrives.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace Frameworkv3
{
    public class GSS3KIntro : GameState
    {
	private Timer timer;
	private int stage = 0;
	/// <summary>
	/// Timer reading at which the next character is due; it starts at 0, so the first character
	/// appears on the first frame.
	/// </summary>
	private float next;
	private bool done = false;

	private Microsoft.DirectX.Direct3D.Font typefont = null;
	private SecondaryBuffer beep = null;

	private String fullmessage = "... INCOMING TRANSMISSION ...\n"
	                           + "... CAPTAIN TYRAZIEL... PLEASE COME IN...\n"
				   + "... OUTPOST GSK53-ALPHA IS UNDER ATTACK ... \n"
				   + "... WE NEED YOU ...";
        private string message = "";

        public GSS3KIntro()
        {
	    System.Drawing.Font tempfont = new System.Drawing.Font("Courier New", 12.0f, System.Drawing.FontStyle.Bold);
	    typefont = new Microsoft.DirectX.Direct3D.Font(Game.devices.Graphics, tempfont);
	    beep = GameObjectLoader.LoadSound("res/key.wav");
	    // DirectSound volume is in hundredths of a decibel, so -2000 plays the beep 20 dB quieter.
	    beep.Volume = -2000;
	    timer = new Timer();
        }

	public override GameStateChange ProcessFrame()
	{
	    // Checked before typing, so input cuts the message short mid-way.
	    if (done)
		return new GameStateChange(true, new GSS3KGame());

	    if (timer.Time() >= next && stage < fullmessage.Length)
	    {
		//Speed adjustment
		stage++;
		// For example, stage 3 shows "...", the first three characters.
		message = fullmessage.Substring(0, stage);
		// Scheduling from the previous due time rather than from now lets a late frame catch up,
		// one character per frame.
		next += .10f;

		// Stopping and rewinding first restarts the beep from its beginning when characters come
		// faster than the sound lasts.
		beep.Stop();
		beep.SetCurrentPosition(0);
		beep.Play(0, BufferPlayFlags.Default);		
	    }

	    Thread.Sleep(1);

	    return null;
	}

	protected override void CustomRender()
	{
	    Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0F, 0); 
	    Game.devices.Graphics.BeginScene();

	    typefont.DrawText(null, message, new Rectangle(0, 0, 800, 600), DrawTextFormat.Center | DrawTextFormat.VerticalCenter, Color.White);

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

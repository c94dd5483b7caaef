/*
 * Creates and configures the DirectX graphics, sound and input devices a game uses, all bound to
 * the Game window passed in. Initialize sets them up in a fixed order, and callers then read the
 * public fields. Graphics is built first so the sprite batcher can be made from it. Mouse is left
 * null when no mouse is attached, and Joystick is left null when the options turn it off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;

namespace Frameworkv3
{
	public class DeviceBlock
	{
		public Microsoft.DirectX.Direct3D.Device Graphics = null;
		public Microsoft.DirectX.DirectSound.Device Sound = null;
		public Microsoft.DirectX.DirectInput.Device Keyboard = null;
		public Microsoft.DirectX.DirectInput.Device Mouse = null;
		public Microsoft.DirectX.DirectInput.Device Joystick = null;
		public Microsoft.DirectX.Direct3D.Sprite Sprite = null;
		public int spriteset;

		/// <summary>
		/// Call once after the Game window exists, because every device binds its cooperative level
		/// to that window.
		/// </summary>
		public void Initialize( DeviceOptions options, Game game )
		{
			// init graphics
			InitGraphics(options, game);
			// init sound
			InitSound(game);
			// init keyboard
			InitKeyboard(game);
			// init mouse
			InitMouse(game);
			// init joystick
			InitJoystick(options, game);
		}

		private void InitGraphics( DeviceOptions options, Game game )
		{
			PresentParameters Params = new PresentParameters();
			// Discard lets the driver drop back buffer contents after each present, which this
			// setup never reads back.
			Params.SwapEffect = SwapEffect.Discard;
			// windowed or not
			if( options.Windowed )
				Params.Windowed = true;
			else
			{
				// Full screen needs an explicit back buffer format and size, taken from the chosen
				// graphics mode; windowed mode takes them from the window.
				Params.Windowed = false;
				Params.BackBufferCount = 1;
				Params.BackBufferFormat = options.GraphicsMode.Format;
				Params.BackBufferWidth = options.GraphicsMode.Width;
				Params.BackBufferHeight = options.GraphicsMode.Height;
			}

			// Uses adapter 0 with a hardware device and software vertex processing, with game as
			// the target window.
			Graphics = new Microsoft.DirectX.Direct3D.Device(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware, game, CreateFlags.SoftwareVertexProcessing, Params);

			// setup event handlers
			Graphics.DeviceLost += new EventHandler(game.InvalidateDeviceObjects);
			// These handlers let the game release resources when the device is lost and rebuild
			// them when it is reset or resized.
			Graphics.DeviceReset += new EventHandler(game.RestoreDeviceObjects);
			Graphics.Disposing += new EventHandler(game.DeleteDeviceObjects);
			Graphics.DeviceResizing += new CancelEventHandler(game.EnvironmentResizing);

			// Turn off culling, so we see both sides of the triangles
			Graphics.RenderState.CullMode = Cull.None;

			// Turn on alpha blending
			Graphics.RenderState.AlphaBlendEnable = true;
			Graphics.RenderState.AlphaBlendOperation = BlendOperation.Add;
			Graphics.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			Graphics.RenderState.SourceBlend = Blend.SourceAlpha;

			// Turn on ZBuffering
			Graphics.RenderState.ZBufferEnable = true;

			// create the spritebatcher, and tell what spriteset to use
			this.Sprite = new Microsoft.DirectX.Direct3D.Sprite(this.Graphics);
			spriteset = options.SpriteSet;
		}

		private void InitSound( Game game )
		{
			Sound = new Microsoft.DirectX.DirectSound.Device();
			Sound.SetCooperativeLevel(game, CooperativeLevel.Priority);
		}

		private void InitKeyboard( Game game )
		{
			Keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
			// Non-exclusive background access keeps reading keys while the window is unfocused and
			// lets other programs share the keyboard.
			Keyboard.SetCooperativeLevel(game, CooperativeLevelFlags.NonExclusive | 
                CooperativeLevelFlags.Background);
			Keyboard.SetDataFormat(DeviceDataFormat.Keyboard);
			// Acquire comes last because DirectInput refuses data format changes on an acquired
			// device.
			Keyboard.Acquire();
		}

		private void InitMouse( Game game )
		{
			// is there a mouse on this computer?
			if( Microsoft.DirectX.DirectInput.Manager.GetDeviceAttached(SystemGuid.Mouse) )
			{
				Mouse = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
				Mouse.SetCooperativeLevel(game, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);
				Mouse.SetDataFormat(DeviceDataFormat.Mouse);
				Mouse.Acquire();
			}
		}

		private void InitJoystick( DeviceOptions options, Game game )
		{
			// use joystick?
			if( options.UseJoystick )
			{
				this.Joystick = new Microsoft.DirectX.DirectInput.Device(options.Joystick);
				Joystick.SetCooperativeLevel(game, CooperativeLevelFlags.Exclusive | CooperativeLevelFlags.Background);
				Joystick.SetDataFormat(DeviceDataFormat.Joystick);
				foreach(DeviceObjectInstance doi in Joystick.Objects)
				{
					// Only objects whose id has the axis flag set get a range and dead zone, so
					// buttons are skipped.
					if( ( doi.ObjectId & (int)DeviceObjectTypeFlags.Axis ) != 0 )
					{
						Joystick.Properties.SetRange( ParameterHow.ById, doi.ObjectId, options.JoystickRange );
						Joystick.Properties.SetDeadZone( ParameterHow.ById, doi.ObjectId, options.JoystickDeadzone );
					}
				}
				// Acquired only after all axis properties are set.
				Joystick.Acquire();
			}
		}
	}
}

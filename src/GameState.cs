using System;
using Microsoft.DirectX.DirectInput;

namespace Frameworkv3
{
	/// <summary>
	/// One screen of the game. Game.Run calls Render, ProcessInput and ProcessFrame each frame;
	/// ProcessInput turns what the devices report into calls of the input hooks.
	/// </summary>
	public abstract class GameState
	{
		private Key[] lastkeys = new Key[0];		// keys held at the last ProcessInput
		private byte[] lastbuttons = new byte[0];	// mouse buttons, likewise
		private byte[] lastjoybuttons = new byte[0];
		private int lastjx, lastjy;

		public void Render()
		{
			CustomRender();
		}

		protected abstract void CustomRender();

		public abstract GameStateChange ProcessFrame();

		public virtual void ProcessInput()
		{
			Key[] keys = Game.devices.Keyboard.GetPressedKeys();
			foreach (Key key in keys)
			{
				if (Array.IndexOf(lastkeys, key) < 0)
					KeyboardDown(key);
			}
			foreach (Key key in lastkeys)
			{
				if (Array.IndexOf(keys, key) < 0)
					KeyboardUp(key);
			}
			lastkeys = keys;

			if (Game.devices.Mouse != null)
			{
				byte[] buttons = Game.devices.Mouse.CurrentMouseState.GetMouseButtons();
				for (int i = 0; i < lastbuttons.Length; i++)
				{
					if (lastbuttons[i] != 0 && buttons[i] == 0)
						MouseButtonUp(i);
				}
				lastbuttons = buttons;
			}

			if (Game.devices.Joystick != null)
			{
				JoystickState stick = Game.devices.Joystick.CurrentJoystickState;
				if (stick.X != lastjx)
					JoyMoveX(lastjx = stick.X);
				if (stick.Y != lastjy)
					JoyMoveY(lastjy = stick.Y);
				byte[] buttons = stick.GetButtons();
				for (int i = 0; i < buttons.Length; i++)
				{
					bool held = i < lastjoybuttons.Length && lastjoybuttons[i] != 0;
					if (buttons[i] != 0 && !held)
						JoyButtonDown(i);
					if (buttons[i] == 0 && held)
						JoyButtonUp(i);
				}
				lastjoybuttons = buttons;
			}
		}

		/// <summary>
		/// Releases the keys when the window loses focus.
		/// </summary>
		public virtual void LostFocus()
		{
			Game.devices.Keyboard.Unacquire();
			if (Game.devices.Mouse != null)
				Game.devices.Mouse.Unacquire();
			if (Game.devices.Joystick != null)
				Game.devices.Joystick.Unacquire();
		}

		/// <summary>
		/// Takes the keys back when the window regains focus.
		/// </summary>
		public virtual void GotFocus()
		{
			Game.devices.Keyboard.Acquire();
			if (Game.devices.Mouse != null)
				Game.devices.Mouse.Acquire();
			if (Game.devices.Joystick != null)
				Game.devices.Joystick.Acquire();
		}

		protected virtual void KeyboardDown(Key key)
		{
		}

		protected virtual void KeyboardUp(Key key)
		{
		}

		protected virtual void MouseButtonUp(int button)
		{
		}

		protected virtual void JoyMoveX(int delta)
		{
		}

		protected virtual void JoyMoveY(int delta)
		{
		}

		protected virtual void JoyButtonDown(int button)
		{
		}

		protected virtual void JoyButtonUp(int button)
		{
		}
	}
}

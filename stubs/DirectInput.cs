// Stand-in for Managed DirectX 9 DirectInput, written for this game only: not the real library.
// The keyboard and the mouse report what the window given to SetCooperativeLevel receives; no
// game controller is attached, and a joystick device reports a stick at rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	/// <summary>
	/// Keys take the values of System.Windows.Forms.Keys, so a key the game does not name is
	/// still some Key.
	/// </summary>
	public enum Key
	{
		Escape = Keys.Escape, Space = Keys.Space, Left = Keys.Left, Up = Keys.Up, Right = Keys.Right, Down = Keys.Down,
		A = Keys.A, D = Keys.D, N = Keys.N, P = Keys.P, S = Keys.S, W = Keys.W, F1 = Keys.F1,
		LeftControl = Keys.LControlKey, RightControl = Keys.RControlKey
	}

	[Flags] public enum CooperativeLevelFlags { Exclusive = 1, NonExclusive = 2, Background = 8 }
	public enum DeviceDataFormat { Keyboard, Mouse, Joystick }
	public enum DeviceClass { GameControl = 4 }
	[Flags] public enum EnumDevicesFlags { AttachedOnly = 1, ForceFeedback = 0x100 }
	[Flags] public enum DeviceObjectTypeFlags { Axis = 3 }
	public enum ParameterHow { ById = 1 }

	public class SystemGuid
	{
		public static readonly Guid Keyboard = Guid.NewGuid();
		public static readonly Guid Mouse = Guid.NewGuid();
	}

	public struct InputRange
	{
		public int Min;
		public int Max;

		public InputRange(int min, int max)
		{
			Min = min;
			Max = max;
		}
	}

	public struct DeviceInstance
	{
		public Guid InstanceGuid;
		public string ProductName;
	}

	public struct DeviceObjectInstance
	{
		public int ObjectId;
	}

	/// <summary>
	/// A stick at rest reads 0 whatever its range and dead zone.
	/// </summary>
	public class DeviceProperties
	{
		public void SetRange(ParameterHow how, int objectId, InputRange range)
		{
		}

		public void SetDeadZone(ParameterHow how, int objectId, int deadzone)
		{
		}
	}

	public struct MouseState
	{
		internal byte[] Buttons;

		public byte[] GetMouseButtons()
		{
			return Buttons;
		}
	}

	public struct JoystickState
	{
		public int X;
		public int Y;

		public byte[] GetButtons()
		{
			return new byte[32];
		}
	}

	public class Manager
	{
		public static bool GetDeviceAttached(Guid deviceGuid)
		{
			return deviceGuid == SystemGuid.Keyboard || deviceGuid == SystemGuid.Mouse;
		}

		public static DeviceInstance[] GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags)
		{
			return new DeviceInstance[0];
		}
	}

	public class Device : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
		private const int WM_LBUTTONDOWN = 0x201, WM_MBUTTONUP = 0x208;
		/// <summary>
		/// Both Control keys arrive as Keys.ControlKey; bits 16 to 23 of the message's lParam
		/// hold the X key code, which is this for the right one.
		/// </summary>
		private const int RightControlCode = 105;

		private Guid guid;
		private Control window;
		private bool acquired;
		private HashSet<Key> keys = new HashSet<Key>();
		private byte[] buttons = new byte[3];

		public DeviceProperties Properties = new DeviceProperties();

		public Device(Guid deviceGuid)
		{
			guid = deviceGuid;
		}

		public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags)
		{
			this.window = window;
			Application.AddMessageFilter(this);
		}

		public void SetDataFormat(DeviceDataFormat format)
		{
		}

		/// <summary>
		/// A joystick's two axes.
		/// </summary>
		public DeviceObjectInstance[] Objects
		{
			get { return new[] { new DeviceObjectInstance { ObjectId = 2 }, new DeviceObjectInstance { ObjectId = 0x102 } }; }
		}

		public void Acquire()
		{
			acquired = true;
		}

		/// <summary>
		/// Releases everything held; nothing is read until the next Acquire.
		/// </summary>
		public void Unacquire()
		{
			acquired = false;
			keys.Clear();
			buttons = new byte[3];
		}

		public Key[] GetPressedKeys()
		{
			return keys.ToArray();
		}

		public MouseState CurrentMouseState
		{
			get { return new MouseState { Buttons = (byte[])buttons.Clone() }; }
		}

		public JoystickState CurrentJoystickState
		{
			get { return new JoystickState(); }
		}

		/// <summary>
		/// Reads the key and mouse button messages sent to the window, and lets them pass on.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (!acquired || m.HWnd != window.Handle)
				return false;
			if (guid == SystemGuid.Keyboard && (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN || m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP))
			{
				Keys code = (Keys)(int)m.WParam;
				if (code == Keys.ControlKey)
					code = ((m.LParam.ToInt64() >> 16) & 0xff) == RightControlCode ? Keys.RControlKey : Keys.LControlKey;
				if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
					keys.Add((Key)code);
				else
					keys.Remove((Key)code);
			}
			else if (guid == SystemGuid.Mouse && m.Msg >= WM_LBUTTONDOWN && m.Msg <= WM_MBUTTONUP)
			{
				// Down, up and double click come in threes: left, right, then middle.
				int offset = m.Msg - WM_LBUTTONDOWN;
				buttons[offset / 3] = (byte)(offset % 3 == 1 ? 0 : 0x80);
			}
			return false;
		}
	}
}

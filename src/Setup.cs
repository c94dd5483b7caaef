/*
 * Options form that fills the DeviceOptions object handed to its constructor. On load it lists the
 * first adapter's 800x600 display modes and the attached game controllers into list boxes, keeping
 * parallel ArrayLists whose indexes match the list rows. The OK button maps each radio group to an
 * integer code, then writes those codes, the Windowed flag and any selected mode or controller
 * into the shared options object before closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX;

namespace Frameworkv3
{
	public class Setup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox windowcheck;
		private System.Windows.Forms.ListBox graphicsbox;
		private System.Windows.Forms.ListBox inputbox;
		private System.Windows.Forms.CheckBox forcefeedbackcheck;

		// Store the guids for the input devices
		ArrayList inputguids = new ArrayList();
		/// <summary>
		/// Holds DisplayMode values in the same order as graphicsbox rows, so a row index picks its
		/// mode.
		/// </summary>
		ArrayList graphicsmodes = new ArrayList();

		DeviceOptions options;
		/// <summary>
		/// Integer codes read from the radio groups in button1_Click and then copied into options.
		/// </summary>
		int selectedset;
		int selectedspeed;
		int selectedscore;
		int selectedsize;

		private System.Windows.Forms.RadioButton spriteset1;
		private System.Windows.Forms.RadioButton spriteset2;
		private System.Windows.Forms.RadioButton spriteset3;
		private System.Windows.Forms.GroupBox spritechoicebox;
		private System.Windows.Forms.GroupBox sizechoicebox;
		private System.Windows.Forms.RadioButton psize3;
		private System.Windows.Forms.RadioButton psize2;
		private System.Windows.Forms.RadioButton psize1;
		private System.Windows.Forms.GroupBox speedchoicebox;
		private System.Windows.Forms.RadioButton pspeed3;
		private System.Windows.Forms.RadioButton pspeed2;
		private System.Windows.Forms.RadioButton pspeed1;
		private System.Windows.Forms.GroupBox scorechoicebox;
		private System.Windows.Forms.RadioButton pscore3;
		private System.Windows.Forms.RadioButton pscore2;
		private System.Windows.Forms.RadioButton pscore1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Setup(DeviceOptions options)
		{
			this.options = options;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.windowcheck = new System.Windows.Forms.CheckBox();
			this.graphicsbox = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.inputbox = new System.Windows.Forms.ListBox();
			this.forcefeedbackcheck = new System.Windows.Forms.CheckBox();
			this.spritechoicebox = new System.Windows.Forms.GroupBox();
			this.spriteset1 = new System.Windows.Forms.RadioButton();
			this.spriteset2 = new System.Windows.Forms.RadioButton();
			this.spriteset3 = new System.Windows.Forms.RadioButton();
			this.sizechoicebox = new System.Windows.Forms.GroupBox();
			this.psize3 = new System.Windows.Forms.RadioButton();
			this.psize2 = new System.Windows.Forms.RadioButton();
			this.psize1 = new System.Windows.Forms.RadioButton();
			this.speedchoicebox = new System.Windows.Forms.GroupBox();
			this.pspeed3 = new System.Windows.Forms.RadioButton();
			this.pspeed2 = new System.Windows.Forms.RadioButton();
			this.pspeed1 = new System.Windows.Forms.RadioButton();
			this.scorechoicebox = new System.Windows.Forms.GroupBox();
			this.pscore3 = new System.Windows.Forms.RadioButton();
			this.pscore2 = new System.Windows.Forms.RadioButton();
			this.pscore1 = new System.Windows.Forms.RadioButton();
			this.sizechoicebox.SuspendLayout();
			this.speedchoicebox.SuspendLayout();
			this.scorechoicebox.SuspendLayout();
			this.SuspendLayout();
			// 
			// windowcheck
			// 
			this.windowcheck.Checked = true;
			this.windowcheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.windowcheck.Location = new System.Drawing.Point(123, 221);
			this.windowcheck.Name = "windowcheck";
			this.windowcheck.Size = new System.Drawing.Size(79, 28);
			this.windowcheck.TabIndex = 1;
			this.windowcheck.Text = "Windowed";
			// 
			// graphicsbox
			// 
			this.graphicsbox.Location = new System.Drawing.Point(18, 252);
			this.graphicsbox.Name = "graphicsbox";
			this.graphicsbox.Size = new System.Drawing.Size(10, 4);
			this.graphicsbox.TabIndex = 0;
			this.graphicsbox.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(26, 254);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(10, 10);
			this.label1.TabIndex = 2;
			this.label1.Text = "Graphics Mode";
			this.label1.Visible = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(112, 255);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(100, 35);
			this.button1.TabIndex = 3;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(26, 254);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 10);
			this.label2.TabIndex = 6;
			this.label2.Text = "Game Input Device";
			this.label2.Visible = false;
			// 
			// inputbox
			// 
			this.inputbox.Location = new System.Drawing.Point(18, 252);
			this.inputbox.Name = "inputbox";
			this.inputbox.Size = new System.Drawing.Size(10, 4);
			this.inputbox.TabIndex = 5;
			this.inputbox.Visible = false;
			// 
			// forcefeedbackcheck
			// 
			this.forcefeedbackcheck.Location = new System.Drawing.Point(18, 252);
			this.forcefeedbackcheck.Name = "forcefeedbackcheck";
			this.forcefeedbackcheck.Size = new System.Drawing.Size(10, 10);
			this.forcefeedbackcheck.TabIndex = 4;
			this.forcefeedbackcheck.Text = "List Force Feedback Only";
			this.forcefeedbackcheck.Visible = false;
			this.forcefeedbackcheck.CheckedChanged += new System.EventHandler(this.forcefeedbackcheck_CheckedChanged);
			// 
			// spritechoicebox
			// 
			this.spritechoicebox.Location = new System.Drawing.Point(5, 9);
			this.spritechoicebox.Name = "spritechoicebox";
			this.spritechoicebox.Size = new System.Drawing.Size(150, 100);
			this.spritechoicebox.TabIndex = 11;
			this.spritechoicebox.TabStop = false;
			this.spritechoicebox.Text = "Choose Sprite Set";
			// 
			// spriteset1
			// 
			this.spriteset1.AutoSize = true;
			this.spriteset1.Checked = true;
			this.spriteset1.Location = new System.Drawing.Point(14, 32);
			this.spriteset1.Name = "spriteset1";
			this.spriteset1.Size = new System.Drawing.Size(109, 17);
			this.spriteset1.TabIndex = 8;
			this.spriteset1.TabStop = true;
			this.spriteset1.Text = "Original Sprite Set";
			// 
			// spriteset2
			// 
			this.spriteset2.AutoSize = true;
			this.spriteset2.Location = new System.Drawing.Point(14, 57);
			this.spriteset2.Name = "spriteset2";
			this.spriteset2.Size = new System.Drawing.Size(80, 17);
			this.spriteset2.TabIndex = 9;
			this.spriteset2.TabStop = true;
			this.spriteset2.Text = "Sprite Set 2";
			// 
			// spriteset3
			// 
			this.spriteset3.AutoSize = true;
			this.spriteset3.Location = new System.Drawing.Point(14, 82);
			this.spriteset3.Name = "spriteset3";
			this.spriteset3.Size = new System.Drawing.Size(80, 17);
			this.spriteset3.TabIndex = 10;
			this.spriteset3.TabStop = true;
			this.spriteset3.Text = "Sprite Set 3";
			// 
			// sizechoicebox
			// 
			this.sizechoicebox.Controls.Add(this.psize3);
			this.sizechoicebox.Controls.Add(this.psize2);
			this.sizechoicebox.Controls.Add(this.psize1);
			this.sizechoicebox.Location = new System.Drawing.Point(170, 115);
			this.sizechoicebox.Name = "sizechoicebox";
			this.sizechoicebox.Size = new System.Drawing.Size(138, 100);
			this.sizechoicebox.TabIndex = 15;
			this.sizechoicebox.TabStop = false;
			this.sizechoicebox.Text = "Choose Player Size";
			// 
			// psize3
			// 
			this.psize3.AutoSize = true;
			this.psize3.Location = new System.Drawing.Point(7, 68);
			this.psize3.Name = "psize3";
			this.psize3.Size = new System.Drawing.Size(82, 17);
			this.psize3.TabIndex = 2;
			this.psize3.TabStop = true;
			this.psize3.Text = "Smaller Size";
			this.psize3.UseVisualStyleBackColor = true;
			// 
			// psize2
			// 
			this.psize2.AutoSize = true;
			this.psize2.Location = new System.Drawing.Point(7, 44);
			this.psize2.Name = "psize2";
			this.psize2.Size = new System.Drawing.Size(78, 17);
			this.psize2.TabIndex = 1;
			this.psize2.TabStop = true;
			this.psize2.Text = "Bigger Size";
			this.psize2.UseVisualStyleBackColor = true;
			// 
			// psize1
			// 
			this.psize1.AutoSize = true;
			this.psize1.Checked = true;
			this.psize1.Location = new System.Drawing.Point(7, 20);
			this.psize1.Name = "psize1";
			this.psize1.Size = new System.Drawing.Size(83, 17);
			this.psize1.TabIndex = 0;
			this.psize1.TabStop = true;
			this.psize1.Text = "Original Size";
			this.psize1.UseVisualStyleBackColor = true;
			// 
			// speedchoicebox
			// 
			this.speedchoicebox.Controls.Add(this.pspeed3);
			this.speedchoicebox.Controls.Add(this.pspeed2);
			this.speedchoicebox.Controls.Add(this.pspeed1);
			this.speedchoicebox.Location = new System.Drawing.Point(170, 9);
			this.speedchoicebox.Name = "speedchoicebox";
			this.speedchoicebox.Size = new System.Drawing.Size(138, 100);
			this.speedchoicebox.TabIndex = 19;
			this.speedchoicebox.TabStop = false;
			this.speedchoicebox.Text = "Choose Player Speed";
			// 
			// pspeed3
			// 
			this.pspeed3.AutoSize = true;
			this.pspeed3.Location = new System.Drawing.Point(7, 68);
			this.pspeed3.Name = "pspeed3";
			this.pspeed3.Size = new System.Drawing.Size(91, 17);
			this.pspeed3.TabIndex = 2;
			this.pspeed3.TabStop = true;
			this.pspeed3.Text = "Slower Speed";
			this.pspeed3.UseVisualStyleBackColor = true;
			// 
			// pspeed2
			// 
			this.pspeed2.AutoSize = true;
			this.pspeed2.Location = new System.Drawing.Point(7, 44);
			this.pspeed2.Name = "pspeed2";
			this.pspeed2.Size = new System.Drawing.Size(88, 17);
			this.pspeed2.TabIndex = 1;
			this.pspeed2.Text = "Faster Speed";
			this.pspeed2.UseVisualStyleBackColor = true;
			// 
			// pspeed1
			// 
			this.pspeed1.AutoSize = true;
			this.pspeed1.Checked = true;
			this.pspeed1.Location = new System.Drawing.Point(7, 20);
			this.pspeed1.Name = "pspeed1";
			this.pspeed1.Size = new System.Drawing.Size(94, 17);
			this.pspeed1.TabIndex = 0;
			this.pspeed1.TabStop = true;
			this.pspeed1.Text = "Original Speed";
			this.pspeed1.UseVisualStyleBackColor = true;
			// 
			// scorechoicebox
			// 
			this.scorechoicebox.Controls.Add(this.pscore3);
			this.scorechoicebox.Controls.Add(this.pscore2);
			this.scorechoicebox.Controls.Add(this.pscore1);
			this.scorechoicebox.Location = new System.Drawing.Point(5, 115);
			this.scorechoicebox.Name = "scorechoicebox";
			this.scorechoicebox.Size = new System.Drawing.Size(150, 100);
			this.scorechoicebox.TabIndex = 23;
			this.scorechoicebox.TabStop = false;
			this.scorechoicebox.Text = "Choose Player Scoring";
			// 
			// pscore3
			// 
			this.pscore3.AutoSize = true;
			this.pscore3.Location = new System.Drawing.Point(8, 66);
			this.pscore3.Name = "pscore3";
			this.pscore3.Size = new System.Drawing.Size(104, 17);
			this.pscore3.TabIndex = 2;
			this.pscore3.TabStop = true;
			this.pscore3.Text = "Deflated Scoring";
			this.pscore3.UseVisualStyleBackColor = true;
			// 
			// pscore2
			// 
			this.pscore2.AutoSize = true;
			this.pscore2.Location = new System.Drawing.Point(8, 42);
			this.pscore2.Name = "pscore2";
			this.pscore2.Size = new System.Drawing.Size(99, 17);
			this.pscore2.TabIndex = 1;
			this.pscore2.TabStop = true;
			this.pscore2.Text = "Inflated Scoring";
			this.pscore2.UseVisualStyleBackColor = true;
			// 
			// pscore1
			// 
			this.pscore1.AutoSize = true;
			this.pscore1.Checked = true;
			this.pscore1.Location = new System.Drawing.Point(8, 19);
			this.pscore1.Name = "pscore1";
			this.pscore1.Size = new System.Drawing.Size(99, 17);
			this.pscore1.TabIndex = 0;
			this.pscore1.TabStop = true;
			this.pscore1.Text = "Original Scoring";
			this.pscore1.UseVisualStyleBackColor = true;
			// 
			// Setup
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 297);
			this.Controls.Add(this.scorechoicebox);
			this.Controls.Add(this.speedchoicebox);
			this.Controls.Add(this.sizechoicebox);
			this.Controls.Add(this.spriteset3);
			this.Controls.Add(this.spriteset2);
			this.Controls.Add(this.spriteset1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.inputbox);
			this.Controls.Add(this.forcefeedbackcheck);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.graphicsbox);
			this.Controls.Add(this.windowcheck);
			this.Controls.Add(this.spritechoicebox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Setup";
			this.Text = "Setup";
			this.Load += new System.EventHandler(this.Setup_Load);
			this.sizechoicebox.ResumeLayout(false);
			this.sizechoicebox.PerformLayout();
			this.speedchoicebox.ResumeLayout(false);
			this.speedchoicebox.PerformLayout();
			this.scorechoicebox.ResumeLayout(false);
			this.scorechoicebox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void Setup_Load(object sender, System.EventArgs e)
		{
			LoadGraphicsModes();
			LoadInputDevices();
		}

		void LoadGraphicsModes()
		{
			graphicsbox.Items.Clear();
			// Both lists are cleared together so their indexes stay aligned across reloads.
			graphicsmodes.Clear();
			
			// Only the first adapter is examined, and only modes of exactly 800x600 are kept, one
			// row per pixel format, e.g. "800x600 (X8R8G8B8)".
			AdapterInformation ai = Microsoft.DirectX.Direct3D.Manager.Adapters[0];
			foreach (DisplayMode dm in ai.SupportedDisplayModes)
			{
				if (dm.Width == 800 && dm.Height == 600)
				{
					graphicsbox.Items.Add(dm.Width+"x"+dm.Height+" ("+dm.Format+")");
					graphicsmodes.Add(dm);
					// Selects row 0 as soon as any match exists, so OK sets GraphicsMode whenever
					// some 800x600 mode was found.
					graphicsbox.SetSelected(0,true);
				}
			}
		}

		void LoadInputDevices()
		{
			inputbox.Items.Clear();
			inputguids.Clear();

			// Lists only attached game controllers, narrowed to force-feedback ones when that box
			// is checked.
			EnumDevicesFlags flags = EnumDevicesFlags.AttachedOnly; 
			if (forcefeedbackcheck.Checked)
				flags |= EnumDevicesFlags.ForceFeedback;

			foreach(DeviceInstance di in 
				Microsoft.DirectX.DirectInput.Manager.GetDevices(DeviceClass.GameControl, flags))
			{
				inputguids.Add(di.InstanceGuid);
				inputbox.Items.Add(di.ProductName);
			}
		}

		private void forcefeedbackcheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// Rebuilds the device list so it reflects the new filter.
			LoadInputDevices();
		}

		private bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// CanClose returns true, so closing is never cancelled here.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!CanClose())
				e.Cancel = true;
		}



		private void button1_Click(object sender, System.EventArgs e)
		{
			// Each group starts with its first button checked, so one branch always matches.
			if (spriteset1.Checked)
				{ selectedset = 1;	}
			else if(spriteset2.Checked)
				{ selectedset = 2;	}
			else if(spriteset3.Checked)
				{ selectedset = 3;	}
			
			if (pspeed1.Checked)
			{ selectedspeed = 1; }
			else if(pspeed2.Checked)
			{ selectedspeed = 2; }
			else if(pspeed3.Checked)
			{ selectedspeed = 3; }

			// The third scoring choice maps to -5, not 3.
			if (pscore1.Checked)
			{ selectedscore = 1; }
			else if(pscore2.Checked)
			{ selectedscore = 2; }
			else if(pscore3.Checked)
			{ selectedscore = -5; }


			if (psize1.Checked)
			{ selectedsize = 1; }
			else if(psize2.Checked)
			{ selectedsize = 2; }
			else if(psize3.Checked)
			{ selectedsize = 3; }
			
			
			// Values go straight into the caller's DeviceOptions instance, so the caller sees them
			// after the form closes.
			options.Windowed = windowcheck.Checked;
			options.SpriteSet = selectedset;
			options.SpriteSpeed = selectedspeed;
			options.SpriteScore = selectedscore;
			options.SpriteSize = selectedsize;
			if (graphicsbox.SelectedIndex != -1)
				options.GraphicsMode = (DisplayMode)graphicsmodes[graphicsbox.SelectedIndex];

			if (!CanClose())
				return;

			// Joystick fields change only when an inputbox row is selected; otherwise they keep
			// whatever values they held.
			if (inputbox.SelectedIndex != -1)
			{
				options.UseJoystick = true;
				options.Joystick = (Guid)inputguids[inputbox.SelectedIndex];
			}

			Close();
		}
	}

	// Global options class
	public class DeviceOptions
	{
		public bool Windowed;
		public DisplayMode GraphicsMode;

		public bool UseJoystick = false;
		public Guid Joystick;
		/// <summary>
		/// Defaults that the Setup form does not touch.
		/// </summary>
		public int JoystickDeadzone = 1500;
		public InputRange JoystickRange = new InputRange(-10000,10000);

		public int SpriteSet;
		public int SpriteSpeed;
		public int SpriteScore;
		public int SpriteSize;
	}
}

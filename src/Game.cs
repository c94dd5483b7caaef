using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

//Framework version 3.0
//XNA style version were the frame controls the state

namespace Frameworkv3
{
    public class Game : System.Windows.Forms.Form
    {
	/// <summary>
	/// Used as the window caption.
	/// </summary>
	private static string gametitle = "GENERIC SPACE SHOOTER 3000";
	/// <summary>
	/// Top of this stack is the active state; screens below it resume when it terminates without a
	/// successor.
	/// </summary>
	private static Stack states = new Stack();
	private static GameState state = null;

	//Resource fonts available in all game states
	public static Microsoft.DirectX.Direct3D.Font smallfont = null;
	public static Microsoft.DirectX.Direct3D.Font bigfont = null;

	//Global options.
	public static DeviceOptions options = new DeviceOptions();
	/// <summary>
	/// Holds the graphics device, which exists only after Initialize is given a window.
	/// </summary>
	public static DeviceBlock devices = new DeviceBlock();

	public Game()
	{
	    InitializeComponent();
	    // The window size follows the mode picked in the setup dialog, so options must be set
	    // before construction.
	    ClientSize = new System.Drawing.Size(options.GraphicsMode.Width, options.GraphicsMode.Height);
	    Text = gametitle;
	}

	//Automatically called when the device restarts
	public static void InitializeGlobalResources()
	{
	    //Create the font to draw on the screen
	    System.Drawing.Font tempfont = new System.Drawing.Font("Arial", 10.0f, System.Drawing.FontStyle.Bold);
	    // Needs the device, so this runs only after devices.Initialize.
	    smallfont = new Microsoft.DirectX.Direct3D.Font(devices.Graphics, tempfont);
	    tempfont = new System.Drawing.Font("Arial", 20.0f, System.Drawing.FontStyle.Bold);
	    bigfont = new Microsoft.DirectX.Direct3D.Font(devices.Graphics, tempfont);
	}

	//This is called when the device is about to reset
	public virtual void InvalidateDeviceObjects(object sender, System.EventArgs e)  
	{
	}
        
	//This is called after the device has restarted created
	public virtual void RestoreDeviceObjects(object sender, System.EventArgs e)  
	{
	}
       
	//This is called when the device is about to be taken down
	public virtual void DeleteDeviceObjects(object sender, System.EventArgs e)  
	{
	}

	//Disallow resizing the window
	public virtual void EnvironmentResizing(object sender, System.ComponentModel.CancelEventArgs e)  
	{
	    // Cancelling keeps the client size equal to the chosen graphics mode.
	    e.Cancel = true;
	}

	/// <summary>
	/// The new state is pushed after any pop, so a terminating state that names a successor is
	/// replaced by it; an empty stack leaves state null, which ends Run.
	/// </summary>
	private void StateChange(GameStateChange change)	    
	{
	    if (change.Terminated)
		states.Pop();
	    if (change.NextState != null)
		states.Push(change.NextState);
	    if (states.Count != 0)
		state = (GameState)states.Peek();
	    else
		state = null;
	}

	private void AddState(GameState newstate)
	{
	    states.Push(newstate);
	    state = newstate;
	}
	
	/* This is where the main game loop runs.  It's one main loop where the frame now executes
	   the state instead of it being within the state  */
	public void Run()
	{
	    // Each frame renders, reads input only while the window has focus, then advances; a
	    // returned change takes effect before the next frame.
	    GameStateChange statechange = null;
	    //Main loop, runs until state is null
	    while (state != null)
	    {
		//First, draw the current state
		state.Render();
		//Then run the input
		if (Focused)
		    state.ProcessInput();

		//Process the frame, which will return a state change if something happens
		statechange = state.ProcessFrame();

		if (statechange != null)
		    StateChange(statechange);

		// Pumps window messages so focus and close events reach this loop on the same thread.
		Application.DoEvents();
	    }
	}

	/***** Asynchronous event handling *****/
	//If they click elsewhere in the window, release keys
	protected override void OnLostFocus(System.EventArgs e)
	{
	    base.OnLostFocus(e);
	    if (state != null)  
		state.LostFocus();
	}
        
	//If they return focus to this window, regain the keys
	protected override void OnGotFocus(System.EventArgs e)
	{
	    base.OnGotFocus(e);
	    if (state != null)  
		state.GotFocus();
	}
        
	//In the case of a window close event, stop the loop
	protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
	{
	    // Closing is cancelled and only clears the state, so Run exits on its next check and Main
	    // disposes the device.
	    state = null;
	    e.Cancel = true;
	}

	//Boring stuff, that is, form stuff
	static void Main()
	{
	    // Any startup or runtime exception ends in a message box rather than an unhandled crash.
	    try {
		//Set up device properties in a class
		Setup setupform = new Setup(options);
		setupform.ShowDialog();

		Game game = new Game();

		//Initialize the devices once we have a window
		devices.Initialize(options, game);

		InitializeGlobalResources();

		//Run states
		GameObjectLoader.LoadEverything(options.SpriteSet, options.SpriteSpeed, options.SpriteSize);
		// Startup is the only state at launch; it replaces itself with the intro, which replaces
		// itself with play.
		game.AddState(new GSS3KStartup());
		//Show the window
		game.Show();

		//Start the main game loop
		game.Run();
		
		//When the loop is over, get rid of the device
		devices.Graphics.Dispose();	       
	    }
	    catch (Exception e) 
	    {
		MessageBox.Show("Error: " + e.Message + "\n" + e.ToString());
	    }
	}
	
	private void InitializeComponent()
	{
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	}
    }
}

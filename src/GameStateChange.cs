namespace Frameworkv3
{
	/// <summary>
	/// What a state asks of Game.Run: whether it ends, and which state, if any, goes on top.
	/// </summary>
	public class GameStateChange
	{
		private bool terminated;
		private GameState nextstate;

		public GameStateChange(bool terminated, GameState nextState)
		{
			this.terminated = terminated;
			this.nextstate = nextState;
		}

		public bool Terminated
		{
			get { return terminated; }
		}

		public GameState NextState
		{
			get { return nextstate; }
		}
	}
}

using UnityEngine;
using System.Collections;
using InControl;

/// <summary>
/// The game's InControl actions: Jump (Space), Attack (X), GoBack (Backspace) and Move (arrows and
/// WASD). The set is built by the static initializer, so it exists before any script reads it.
/// </summary>
public class TALTADORInputManager : MonoBehaviour {

	public class TALTADORPlayerActions : PlayerActionSet {
		public PlayerAction Jump;
		public PlayerAction Attack;
		public PlayerAction GoBack;
		public PlayerAction Left;
		public PlayerAction Right;
		public PlayerAction Up;
		public PlayerAction Down;
		public PlayerTwoAxisAction Move;

		public TALTADORPlayerActions()
		{
			Jump = CreatePlayerAction("Jump");
			Attack = CreatePlayerAction("Attack");
			GoBack = CreatePlayerAction("GoBack");
			Left = CreatePlayerAction("Move Left");
			Right = CreatePlayerAction("Move Right");
			Up = CreatePlayerAction("Move Up");
			Down = CreatePlayerAction("Move Down");
			Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
		}
	}

	public static TALTADORPlayerActions m_PlayerActions = createPlayerActions();

	/// <summary>
	/// Set while a new binding is being listened for; the main menu then ignores the back key.
	/// </summary>
	public static bool m_StartListening = false;

	/// <summary>
	/// The first binding of Jump and Attack is the one the help screen shows.
	/// </summary>
	static TALTADORPlayerActions createPlayerActions()
	{
		TALTADORPlayerActions actions = new TALTADORPlayerActions();

		actions.Jump.AddDefaultBinding(Key.Space);
		actions.Attack.AddDefaultBinding(Key.X);
		actions.GoBack.AddDefaultBinding(Key.Backspace);

		actions.Left.AddDefaultBinding(Key.LeftArrow);
		actions.Left.AddDefaultBinding(Key.A);
		actions.Right.AddDefaultBinding(Key.RightArrow);
		actions.Right.AddDefaultBinding(Key.D);
		actions.Up.AddDefaultBinding(Key.UpArrow);
		actions.Up.AddDefaultBinding(Key.W);
		actions.Down.AddDefaultBinding(Key.DownArrow);
		actions.Down.AddDefaultBinding(Key.S);

		return actions;
	}
}

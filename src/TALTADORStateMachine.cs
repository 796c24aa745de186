/// <summary>
/// Holds the start state of an FSM. The start state's own transition back to itself marks the
/// reset event, which returns any state without its own transition for it to the start.
/// </summary>
public class TALTADORStateMachine
{
	private TALTADORState start;

	public TALTADORStateMachine(TALTADORState startState)
	{
		start = startState;
	}

	public TALTADORState getStart()
	{
		return start;
	}

	/// <summary>
	/// True when the start state has a transition for the code that leads back to the start
	/// state itself (the idle state's stand event).
	/// </summary>
	public bool isResetEvent(string eventCode)
	{
		return start.hasTransition(eventCode) && start.targetState(eventCode) == start;
	}
}

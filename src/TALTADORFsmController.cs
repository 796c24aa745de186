/// <summary>
/// Runs a state machine from event codes. A transition on the current state takes precedence, a
/// reset event otherwise returns to the machine's start state, and any other code is ignored. Each
/// transition records the previous state and runs the entered state's actions.
/// </summary>
public class TALTADORFsmController
{
    private TALTADORState currentState;
    private TALTADORState previousState;

    private TALTADORStateMachine machine;

    public TALTADORFsmController(TALTADORStateMachine fsmMachine)
    {
        machine = fsmMachine;
        // The start state's actions do not run here; only a transition runs actions.
        currentState = fsmMachine.getStart();
    }

    public TALTADORState PreviousState
    {
        get { return previousState; }
    }

    public TALTADORState CurrentState
    {
        get { return currentState; }
    }

    public void handle(string eventCode)
    {
        if (currentState.hasTransition(eventCode))
        {
            transitionTo(currentState.targetState(eventCode));
        }
        else if (machine.isResetEvent(eventCode))
        {
            transitionTo(machine.getStart());
        }
    }

    private void transitionTo(TALTADORState target)
    {
        previousState = currentState;
        currentState = target;

        currentState.executeActions();
    }
}

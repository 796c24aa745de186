/*
 * Holds a named state's action list and its outgoing transitions keyed by event code, with
 * TALTADORTransition recording the source, event and target of each edge. FsmController calls
 * hasTransition before targetState, because targetState looks the code up directly. executeActions
 * runs the commands in the order they were added.
 */
using System.Collections.Generic;

public class TALTADORState
{
    private string name;

    private List<TALTADORCommand> actions = new List<TALTADORCommand>();
    private Dictionary<string, TALTADORTransition> transitions = new Dictionary<string, TALTADORTransition>();

    public TALTADORState(string stateName)
    {
        name = stateName;
    }

    public string Name
    {
        get { return name; }
    }

    public void addAction(TALTADORCommand cmd)
    {
        actions.Add(cmd);
    }

    /// <summary>
    /// A null target is skipped without notice. A second transition with the same event code
    /// throws, because Dictionary.Add rejects duplicate keys.
    /// </summary>
    public void addTransition(TALTADOREvent taltadorEvent, TALTADORState targetState)
    {
        if (targetState != null)
        {
            transitions.Add(taltadorEvent.getCode(), new TALTADORTransition(this, taltadorEvent, targetState));
        }
    }

    /// <summary>
    /// The list has one entry per transition, so a target reached by several codes appears several
    /// times.
    /// </summary>
    public List<TALTADORState> getAllTargets()
    {
        List<TALTADORState> targets = new List<TALTADORState>();
        foreach (var item in transitions.Values)
        {
            targets.Add(item.getTarget());
        }

        return targets;
    }

    public bool hasTransition(string eventCode)
    {
        return transitions.ContainsKey(eventCode);
    }

    /// <summary>
    /// An unknown code throws KeyNotFoundException, so callers must check hasTransition first.
    /// </summary>
    public TALTADORState targetState(string eventCode)
    {
        return transitions[eventCode].getTarget();
    }

    public void executeActions()
    {
        foreach (var cmd in actions)
        {
            cmd.execute();
        }
    }
}

public class TALTADORTransition
{
    private readonly TALTADORState source;
    private readonly TALTADORState target;
    private readonly TALTADOREvent trigger;

    public TALTADORTransition(TALTADORState source, TALTADOREvent trigger, TALTADORState target)
    {
        this.source = source;
        this.target = target;
        this.trigger = trigger;
    }

    public TALTADORState getSource()
    {
        return source;
    }

    public TALTADORState getTarget()
    {
        return target;
    }

    public TALTADOREvent getTrigger()
    {
        return trigger;
    }

    public string getEventCode()
    {
        return trigger.getCode();
    }
}

/*
 * Wraps one delegate so a state can run it later through execute.
 */
using System;

public class TALTADORCommand
{
    private Action action;
    private String param;

    public TALTADORCommand(Action cmdAction)
    {
        action = cmdAction;
    }

    public void send(String code)
    {
    }

    public void execute()
    {
        action();
    }
}

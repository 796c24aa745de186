/*
 * Pairs a name with a code. States key their transitions by this code, and FsmController.handle
 * matches incoming event codes against it.
 */
using System;

public class TALTADOREvent : TALTADOREventBase
{
    public TALTADOREvent(String name, String code) : base(name, code)
    {
    }
}

public class TALTADOREventBase
{
    private String name;
    private String code;

    public TALTADOREventBase(String name, String code)
    {
        this.name = name;
        this.code = code;
    }

    public String getCode()
    {
        return code;
    }

    public String getName()
    {
        return name;
    }
}

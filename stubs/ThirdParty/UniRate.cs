// Stand-in for the UniRate package: there is no network here, so a rating request rates nothing.
using UnityEngine;

public class UniRate
{
    private static readonly UniRate instance = new UniRate();

    public static UniRate Instance { get { return instance; } }

    public void RateIfNetworkAvailable()
    {
        Debug.Log("UniRate: no network available, nothing rated.");
    }
}

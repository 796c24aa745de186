// Stand-in for the on-screen JoyStick package: position is the stick's deflection (-1..1 on each
// axis), set by the host as a touch would; ResetJoystick centres it.
using UnityEngine;

public class JoyStick : MonoBehaviour
{
    public Vector2 position;

    public void ResetJoystick()
    {
        position = Vector2.zero;
    }
}

// Stand-in for the QuickRope 2 package: the game only looks the component up, so it holds nothing.
using UnityEngine;

public class QuickRope2 : MonoBehaviour
{
}

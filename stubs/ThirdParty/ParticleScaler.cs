// Stand-in for the Particle Scaler package: keeps the scale the game sets; nothing is drawn.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1f;
}

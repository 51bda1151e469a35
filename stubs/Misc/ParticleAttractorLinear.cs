// Stand-in for the particle-attractor asset: only held as a serialized field (ChestController), so it does nothing.
using UnityEngine;

public class ParticleAttractorLinear : MonoBehaviour
{
}

// Stand-in for the particle effect asset's settings on the line prefabs: the object the line flies to.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
}

using UnityEngine;

/// <summary>
/// Removes this object Timer seconds after Start; later Timer changes are ignored.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float Timer = 4;

    // Use this for initialization
    void Start ()
    {
        Destroy(gameObject, Timer);
    }
	
}

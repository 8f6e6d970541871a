using UnityEngine;

/// <summary>
/// Sits on the object named "ViewModel", where the panels and AdMobUIManager find the Root.
/// </summary>
public class ViewModel : MonoBehaviour
{
    public GameLogic Model;

    [HideInInspector]
    public Root Root;

    void Awake()
    {
        Root = new Root(Model);
    }
}

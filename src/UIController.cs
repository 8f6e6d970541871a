using UnityEngine;

/// <summary>
/// The receiver of the ButtonOnClick messages. GameLogic derives from it, so each message reaches
/// GameLogic's handler of that name.
/// </summary>
public class UIController : MonoBehaviour
{
}

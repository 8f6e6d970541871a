using UnityEngine;

/// <summary>
/// Turns each new touch into a press of the string under it: four strings across the screen's
/// width. GameLogic enables it only in game.
/// </summary>
public class TouchControl : MonoBehaviour
{
    private Root _root;

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    void Update()
    {
        foreach (var touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                _root.Model.Guitar.Press(Mathf.Min((int)(touch.position.x * 4 / Screen.width), 3));
            }
        }
    }
}

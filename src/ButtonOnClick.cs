/*
 * Forwards a UI click to UIController as a named message, adding Parameter as the argument only
 * when it is non-empty.
 */
using UnityEngine;

public class ButtonOnClick : MonoBehaviour
{
    public UIController UIController;
    public string OnMessage;
    public string Parameter;

    void OnClick()
    {
        switch (Parameter)
        {
            case "":
                UIController.SendMessage(OnMessage);
                break;
            default:
                UIController.SendMessage(OnMessage, Parameter);
                break;
        }

    }

}

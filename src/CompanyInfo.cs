using UnityEngine;

/// <summary>
/// Opens the store pages behind the menu's More and Rate buttons. The addresses are set on the
/// component.
/// </summary>
public class CompanyInfo : MonoBehaviour
{
    public string DeveloperPageUrl;
    public string AppPageUrl;

    public void OpenDeveloperPage()
    {
        Application.OpenURL(DeveloperPageUrl);
    }

    public void RateApp()
    {
        Application.OpenURL(AppPageUrl);
    }
}

/*
 * Backs the pause overlay: a bindable Visible flag, hidden at construction, and two buttons whose
 * clicks go straight to the shared model.
 */
using EZData;

public class PauseScreen : Context
{
    public PauseScreen(Root root)
    {
        _root = root;

        Visible = false;
    }

    private readonly Root _root;

    #region Visible

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty
    {
        get
        {
            return _privateVisibleProperty;
        }
    }
    public bool Visible
    {
        get
        {
            return VisibleProperty.GetValue();
        }
        set
        {
            VisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Resume

    /// <summary>
    /// Resume and Menu do not change Visible themselves, so hiding the overlay is left to the
    /// model.
    /// </summary>
    public void Resume()
    {
        _root.Model.PauseOnClickResume();
    }
    #endregion

    #region Menu

    public void Menu()
    {
        _root.Model.PauseOnClickMenu();
    }
    #endregion
}

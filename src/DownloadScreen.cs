/*
 * Data-binding context for a download screen. Each value lives in an EZData Property so bound UI
 * follows changes, and the plain C# properties only read and write those Property objects. The
 * constructor stores the Root and starts the screen hidden.
 */
using UnityEngine;

using EZData;
using UnityEngine.EventSystems;

public class DownloadScreen : Context
{
    private readonly Root _root;
    public DownloadScreen(Root root)
    {
        _root = root;
        // The screen stays hidden until code sets Visible to true.
        Visible = false;
    }

    /// <summary>
    /// Readonly, so the Property objects that bindings attach to are never replaced.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    private readonly Property<int> _privatePercentProperty = new Property<int>();
    public Property<int> PercentProperty { get { return _privatePercentProperty; } }
    public int Percent
    {
        get { return PercentProperty.GetValue(); }
        set { PercentProperty.SetValue(value); }
    }

    /// <summary>
    /// Kept apart from Error, so the error text can be set without being shown.
    /// </summary>
    private readonly Property<bool> _privateErrorVisibleProperty = new Property<bool>();
    public Property<bool> ErrorVisibleProperty { get { return _privateErrorVisibleProperty; } }
    public bool ErrorVisible
    {
        get { return ErrorVisibleProperty.GetValue(); }
        set { ErrorVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateErrorProperty = new Property<string>();
    public Property<string> ErrorProperty { get { return _privateErrorProperty; } }
    public string Error
    {
        get { return ErrorProperty.GetValue(); }
        set { ErrorProperty.SetValue(value); }
    }
}

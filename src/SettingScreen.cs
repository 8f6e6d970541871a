using EZData;

/// <summary>
/// Bindable state for the settings panel. Music is the music slider's value, from 0 to 1.
/// </summary>
public class SettingScreen : Context
{
    private readonly Root _root;
    public SettingScreen(Root root)
    {
        _root = root;
        // The panel starts hidden, with the music at full volume.
        Visible = false;
        Music = 1;
    }

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    private readonly Property<float> _privateMusicProperty = new Property<float>();
    public Property<float> MusicProperty { get { return _privateMusicProperty; } }
    public float Music
    {
        get { return MusicProperty.GetValue(); }
        set { MusicProperty.SetValue(value); }
    }
}

/*
 * Backs the song selection screen with EZData bindable flags and button actions. FocusSong
 * highlights one of four slots by setting exactly one of Song1Visible, Song2Visible, Song3Visible
 * and SongLocalVisible. Every button forwards to _root.Model, including page navigation and
 * picking a song. Choosing a local song asks the model for the local Id and passes it back with
 * false as the second argument, the same call SongItem.Select makes with its own IsPreloadSong
 * value.
 */
using EZData;

public class SelectSongScreen : Context
{
    /// <summary>
    /// Sets the placeholder text "&lt; Local song &gt;" and focuses slot 1, so the first slot is
    /// highlighted from the start.
    /// </summary>
    public SelectSongScreen(Root root)
    {
        _root = root;

        SongName = "< Local song >";
        FocusSong(1);
    }

    /// <summary>
    /// The shared Root, used only to reach Model in the button methods.
    /// </summary>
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

    #region SongVisible

    private readonly Property<bool> _privateSongVisibleProperty = new Property<bool>();
    public Property<bool> SongVisibleProperty
    {
        get
        {
            return _privateSongVisibleProperty;
        }
    }
    public bool SongVisible
    {
        get
        {
            return SongVisibleProperty.GetValue();
        }
        set
        {
            SongVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region
    private readonly Property<string> _privateSongNameProperty = new Property<string>();
    public Property<string> SongNameProperty
    {
        get
        {
            return _privateSongNameProperty;
        }
    }
    public string SongName
    {
        get
        {
            return SongNameProperty.GetValue();
        }
        set
        {
            SongNameProperty.SetValue(value);
        }
    }

    #endregion

    #region LocalSongVisible

    private readonly Property<bool> _privateLocalSongVisibleProperty = new Property<bool>();
    public Property<bool> LocalSongVisibleProperty
    {
        get
        {
            return _privateLocalSongVisibleProperty;
        }
    }
    public bool LocalSongVisible
    {
        get
        {
            return LocalSongVisibleProperty.GetValue();
        }
        set
        {
            LocalSongVisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region Song1Visible

    private readonly Property<bool> _privateSong1VisibleProperty = new Property<bool>();
    public Property<bool> Song1VisibleProperty
    {
        get
        {
            return _privateSong1VisibleProperty;
        }
    }
    public bool Song1Visible
    {
        get
        {
            return Song1VisibleProperty.GetValue();
        }
        set
        {
            Song1VisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region Song2Visible

    private readonly Property<bool> _privateSong2VisibleProperty = new Property<bool>();
    public Property<bool> Song2VisibleProperty
    {
        get
        {
            return _privateSong2VisibleProperty;
        }
    }
    public bool Song2Visible
    {
        get
        {
            return Song2VisibleProperty.GetValue();
        }
        set
        {
            Song2VisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region Song3Visible

    private readonly Property<bool> _privateSong3VisibleProperty = new Property<bool>();
    public Property<bool> Song3VisibleProperty
    {
        get
        {
            return _privateSong3VisibleProperty;
        }
    }
    public bool Song3Visible
    {
        get
        {
            return Song3VisibleProperty.GetValue();
        }
        set
        {
            Song3VisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region SongLocalVisible

    private readonly Property<bool> _privateSongLocalVisibleProperty = new Property<bool>();
    public Property<bool> SongLocalVisibleProperty
    {
        get
        {
            return _privateSongLocalVisibleProperty;
        }
    }
    public bool SongLocalVisible
    {
        get
        {
            return SongLocalVisibleProperty.GetValue();
        }
        set
        {
            SongLocalVisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region IsLocalSelect

    /// <summary>
    /// IsLocalSelect, SongVisible and LocalSongVisible are never written by this class. Only other
    /// code sets them.
    /// </summary>
    private readonly Property<bool> _privateIsLocalSelectProperty = new Property<bool>();
    public Property<bool> IsLocalSelectProperty
    {
        get
        {
            return _privateIsLocalSelectProperty;
        }
    }
    public bool IsLocalSelect
    {
        get
        {
            return IsLocalSelectProperty.GetValue();
        }
        set
        {
            IsLocalSelectProperty.SetValue(value);
        }
    }
    #endregion
    
    /// <summary>
    /// Indexes 1 to 4 each turn on one slot flag and turn the other three off. For example,
    /// FocusSong(4) shows only SongLocalVisible. Any other index matches no case and leaves all
    /// four flags as they were.
    /// </summary>
    public void FocusSong(int index)
    {
        switch (index)
        {
            case 1:
                Song1Visible = true;
                Song2Visible = false;
                Song3Visible = false;
                SongLocalVisible = false;
                break;
            case 2:
                Song1Visible = false;
                Song2Visible = true;
                Song3Visible = false;
                SongLocalVisible = false;
                break;
            case 3:
                Song1Visible = false;
                Song2Visible = false;
                Song3Visible = true;
                SongLocalVisible = false;
                break;
            case 4:
                Song1Visible = false;
                Song2Visible = false;
                Song3Visible = false;
                SongLocalVisible = true;
                break;
        }
    }

    /// <summary>
    /// Despite sitting on this screen, Play calls the model's MenuOnClickPlaySong handler.
    /// </summary>
    public void Play()
    {
        _root.Model.MenuOnClickPlaySong();
    }

    public void SelectSong()
    {
        _root.Model.SelectSongOnClickLocalSong();
    }

    public void OnClickBack()
    {
        _root.Model.SelectSongOnClickBack();
    }

    /// <summary>
    /// Asks the model for the current local song Id and selects it with the flag false, meaning not
    /// a preloaded song, which mirrors SongItem.Select for a local entry.
    /// </summary>
    public void SelectLocalSong()
    {
        _root.Model.SelectSongOnClickSelect(_root.Model.GetIdLocal(), false);
    }

    /// <summary>
    /// Back and Next only ask the model to change the song-list page. This class keeps no page
    /// state.
    /// </summary>
    public void Back()
    {
        _root.Model.BackPageListSong();
    }

    public void Next()
    {
        _root.Model.NextPageListSong();
    }
}

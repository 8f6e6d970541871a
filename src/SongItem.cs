/*
 * Represents one song row as an EZData context with bindable fields (Id, name, band, URL, score,
 * length, color, flags) and one action, Select. MenuScreen creates these items and stores them in
 * its song collections, reading and writing Score when it loads, saves and totals scores. Select
 * passes the item's Id and IsPreloadSong to the model, so the model can tell a built-in song from
 * a local one.
 */
using EZData;
using UnityEngine;

public class SongItem : Context
{
    /// <summary>
    /// Only stores the Root. Every field is set afterwards, usually with an object initializer in
    /// MenuScreen.
    /// </summary>
    public SongItem(Root root)
    {
        _root = root;
    }

    private readonly Root _root;

    #region Id

    /// <summary>
    /// Ids are set by the creator and are not unique across tables. Built-in songs use 0 to 2,
    /// while local and rock entries start at 1, so IsPreloadSong is needed to tell them apart.
    /// </summary>
    private readonly Property<int> _privateIdProperty = new Property<int>();
    public Property<int> IdProperty
    {
        get
        {
            return _privateIdProperty;
        }
    }
    public int Id
    {
        get
        {
            return IdProperty.GetValue();
        }
        set
        {
            IdProperty.SetValue(value);
        }
    }

    #endregion

    #region Name

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    #endregion

    #region Band

    private readonly Property<string> _privateBandProperty = new Property<string>();
    public Property<string> BandProperty
    {
        get
        {
            return _privateBandProperty;
        }
    }
    public string Band
    {
        get
        {
            return BandProperty.GetValue();
        }
        set
        {
            BandProperty.SetValue(value);
        }
    }

    #endregion

    #region NameDownload

    private readonly Property<string> _privateNameDownloadProperty = new Property<string>();
    public Property<string> NameDownloadProperty
    {
        get
        {
            return _privateNameDownloadProperty;
        }
    }
    public string NameDownload
    {
        get
        {
            return NameDownloadProperty.GetValue();
        }
        set
        {
            NameDownloadProperty.SetValue(value);
        }
    }

    #endregion

    #region Score

    /// <summary>
    /// MenuScreen saves and loads this by the item's position in its collection, not by Id.
    /// Reordering a collection moves which saved number lands on which song.
    /// </summary>
    private readonly Property<int> _privateScoreProperty = new Property<int>();
    public Property<int> ScoreProperty
    {
        get
        {
            return _privateScoreProperty;
        }
    }
    public int Score
    {
        get
        {
            return ScoreProperty.GetValue();
        }
        set
        {
            ScoreProperty.SetValue(value);
        }
    }
    #endregion

    #region Url

    private readonly Property<string> _privateUrlProperty = new Property<string>();
    public Property<string> UrlProperty
    {
        get
        {
            return _privateUrlProperty;
        }
    }
    public string Url
    {
        get
        {
            return UrlProperty.GetValue();
        }
        set
        {
            UrlProperty.SetValue(value);
        }
    }

    #endregion

    #region Note

    private readonly Property<float> _privateNoteProperty = new Property<float>();
    public Property<float> NoteProperty
    {
        get
        {
            return _privateNoteProperty;
        }
    }
    public float Note
    {
        get
        {
            return NoteProperty.GetValue();
        }
        set
        {
            NoteProperty.SetValue(value);
        }
    }

    #endregion

    #region Length

    private readonly Property<float> _privateLengthProperty = new Property<float>();
    public Property<float> LengthProperty
    {
        get
        {
            return _privateLengthProperty;
        }
    }
    public float Length
    {
        get
        {
            return LengthProperty.GetValue();
        }
        set
        {
            LengthProperty.SetValue(value);
        }
    }

    #endregion

    #region Color

    private readonly Property<Color> _privateColorProperty = new Property<Color>();
    public Property<Color> ColorProperty
    {
        get
        {
            return _privateColorProperty;
        }
    }
    public Color Color
    {
        get
        {
            return ColorProperty.GetValue();
        }
        set
        {
            ColorProperty.SetValue(value);
        }
    }

    #endregion

    #region IsPreloadSong

    /// <summary>
    /// True only for the built-in songs created in MenuScreen.SetupPreloadSong. It is sent with Id
    /// in Select so the model can pick the right table.
    /// </summary>
    private readonly Property<bool> _privateIsPreloadSongProperty = new Property<bool>();
    public Property<bool> IsPreloadSongProperty
    {
        get
        {
            return _privateIsPreloadSongProperty;
        }
    }
    public bool IsPreloadSong
    {
        get
        {
            return IsPreloadSongProperty.GetValue();
        }
        set
        {
            IsPreloadSongProperty.SetValue(value);
        }
    }

    #endregion

    #region Visible

    /// <summary>
    /// Set to true by MenuScreen.AddLocalSong for LocalSong entries. The placeholder and rock
    /// entries do not set it.
    /// </summary>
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

    #region Select

    /// <summary>
    /// Sends this item's Id and IsPreloadSong to the model's shared selection handler.
    /// SelectSongScreen.SelectLocalSong calls the same handler, with false as the second argument.
    /// </summary>
    public void Select()
    {
        _root.Model.SelectSongOnClickSelect(Id, IsPreloadSong);
    }

    #endregion
}

/*
 * Backs the main menu: visibility flags, three song collections, stored scores, difficulty choice
 * and button actions, all as EZData bindable members. SongTable holds the built-in songs, while
 * RockSongTable and LocalSong are filled by AddLocalSong, SetupRockSong and SetupLocalSong. Scores
 * are saved through Data as comma-separated integers under the keys "ScoreClassic@" and
 * "ScoreRock@". Each number's position in the string maps to an item's position in its collection,
 * so a collection must already hold its items before its scores are loaded. TotalScore is
 * recomputed on demand from both tables. Button methods forward to _root.Model, and the difficulty
 * methods also keep exactly one difficulty flag set.
 */
using System;
using EZData;
using UnityEngine;

public class MenuScreen : Context
{
    /// <summary>
    /// The order of these calls matters. SetupPreloadSong must fill SongTable before
    /// LoadClassicScore writes scores into its items by index, and GetTotalScore runs last so the
    /// sum includes those loaded scores. RockSongTable is still empty at this point, so the first
    /// total covers classic scores only.
    /// </summary>
    public MenuScreen(Root root)
    {
        _root = root;

        LoadingVisible = true;
        PlaySongVisible = true;
        Visible = true;
        PlayVisible = true;
       

        SetupPreloadSong();
        LoadClassicScore();
        GetTotalScore();
    }

    /// <summary>
    /// The shared Root, used only to reach Model for button actions, SongItem construction and
    /// SaveMode.
    /// </summary>
    private readonly Root _root;

    /// <summary>
    /// Counts the songs passed to AddLocalSong and doubles as the Id of the newest one. It starts
    /// at 0, so the first added song gets Id 1.
    /// </summary>
    private int numberLocalSong;
    private int index;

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

    #region LoadingVisible

    private readonly Property<bool> _privateLoadingVisibleProperty = new Property<bool>();
    public Property<bool> LoadingVisibleProperty
    {
        get
        {
            return _privateLoadingVisibleProperty;
        }
    }
    public bool LoadingVisible
    {
        get
        {
            return LoadingVisibleProperty.GetValue();
        }
        set
        {
            LoadingVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region Loading

    private readonly Property<bool> _privateLoadingProperty = new Property<bool>();
    public Property<bool> LoadingProperty
    {
        get
        {
            return _privateLoadingProperty;
        }
    }
    public bool Loading
    {
        get
        {
            return LoadingProperty.GetValue();
        }
        set
        {
            LoadingProperty.SetValue(value);
        }
    }

    #endregion

    #region HasLocalSong

    private readonly Property<bool> _privateHasLocalSongProperty = new Property<bool>();
    public Property<bool> HasLocalSongProperty
    {
        get
        {
            return _privateHasLocalSongProperty;
        }
    }
    public bool HasLocalSong
    {
        get
        {
            return HasLocalSongProperty.GetValue();
        }
        set
        {
            HasLocalSongProperty.SetValue(value);
        }
    }

    #endregion

    #region PlayVisible

    private readonly Property<bool> _privatePlayVisibleProperty = new Property<bool>();
    public Property<bool> PlayVisibleProperty
    {
        get
        {
            return _privatePlayVisibleProperty;
        }
    }
    public bool PlayVisible
    {
        get
        {
            return PlayVisibleProperty.GetValue();
        }
        set
        {
            PlayVisibleProperty.SetValue(value);
        }
    }

    #endregion
    
    #region DownloadVisible

    private readonly Property<bool> _privateDownloadVisibleProperty = new Property<bool>();
    public Property<bool> DownloadVisibleProperty
    {
        get
        {
            return _privateDownloadVisibleProperty;
        }
    }
    public bool DownloadVisible
    {
        get
        {
            return DownloadVisibleProperty.GetValue();
        }
        set
        {
            DownloadVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region RockVisible

    private readonly Property<bool> _privateRockVisibleProperty = new Property<bool>();
    public Property<bool> RockVisibleProperty
    {
        get
        {
            return _privateRockVisibleProperty;
        }
    }
    public bool RockVisible
    {
        get
        {
            return RockVisibleProperty.GetValue();
        }
        set
        {
            RockVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region PlaySongVisible

    private readonly Property<bool> _privatePlaySongVisibleProperty = new Property<bool>();
    public Property<bool> PlaySongVisibleProperty
    {
        get
        {
            return _privatePlaySongVisibleProperty;
        }
    }
    public bool PlaySongVisible
    {
        get
        {
            return PlaySongVisibleProperty.GetValue();
        }
        set
        {
            PlaySongVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region SelectSongVisible

    private readonly Property<bool> _privateSelectSongVisibleProperty = new Property<bool>();
    public Property<bool> SelectSongVisibleProperty
    {
        get
        {
            return _privateSelectSongVisibleProperty;
        }
    }
    public bool SelectSongVisible
    {
        get
        {
            return SelectSongVisibleProperty.GetValue();
        }
        set
        {
            SelectSongVisibleProperty.SetValue(value);
        }
    }

    #endregion
    
    #region TotalScore

    private readonly Property<int> _privateTotalScoreProperty = new Property<int>();
    public Property<int> TotalScoreProperty
    {
        get
        {
            return _privateTotalScoreProperty;
        }
    }
    public int TotalScore
    {
        get
        {
            return TotalScoreProperty.GetValue();
        }
        set
        {
            TotalScoreProperty.SetValue(value);
        }
    }
    #endregion

    #region SongTable

    /// <summary>
    /// Holds the built-in songs. An item's position here is also its index in the "ScoreClassic@"
    /// string.
    /// </summary>
    private readonly Collection<SongItem> _privateSongTable = new Collection<SongItem>(false);
    public Collection<SongItem> SongTable
    {
        get
        {
            return _privateSongTable;
        }
    }
    #endregion

    #region RockSongTable

    /// <summary>
    /// Every song passed to AddLocalSong, or the 999 entries from SetupRockSong, in insertion
    /// order. Positions match the "ScoreRock@" string.
    /// </summary>
    private readonly Collection<SongItem> _privateRockSongTable = new Collection<SongItem>(false);
    public Collection<SongItem> RockSongTable
    {
        get
        {
            return _privateRockSongTable;
        }
    }
    #endregion

    #region LocalSong

    /// <summary>
    /// A list of at most ten entries when filled by AddLocalSong, because later songs only go into
    /// RockSongTable.
    /// </summary>
    private readonly Collection<SongItem> _privateLocalSong = new Collection<SongItem>(false);
    public Collection<SongItem> LocalSong
    {
        get
        {
            return _privateLocalSong;
        }
    }
    #endregion

    #region BackVisible

    private readonly Property<bool> _privateBackVisibleProperty = new Property<bool>();
    public Property<bool> BackVisibleProperty
    {
        get
        {
            return _privateBackVisibleProperty;
        }
    }
    public bool BackVisible
    {
        get
        {
            return BackVisibleProperty.GetValue();
        }
        set
        {
            BackVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region NextVisible

    private readonly Property<bool> _privateNextVisibleProperty = new Property<bool>();
    public Property<bool> NextVisibleProperty
    {
        get
        {
            return _privateNextVisibleProperty;
        }
    }
    public bool NextVisible
    {
        get
        {
            return NextVisibleProperty.GetValue();
        }
        set
        {
            NextVisibleProperty.SetValue(value);
        }
    }

    #endregion
    
    #region Page

    private readonly Property<int> _privatePageProperty = new Property<int>();
    public Property<int> PageProperty
    {
        get
        {
            return _privatePageProperty;
        }
    }
    public int Page
    {
        get
        {
            return PageProperty.GetValue();
        }
        set
        {
            PageProperty.SetValue(value);
        }
    }
    #endregion

    #region TotalPage

    private readonly Property<int> _privateTotalPageProperty = new Property<int>();
    public Property<int> TotalPageProperty
    {
        get
        {
            return _privateTotalPageProperty;
        }
    }
    public int TotalPage
    {
        get
        {
            return TotalPageProperty.GetValue();
        }
        set
        {
            TotalPageProperty.SetValue(value);
        }
    }

    #endregion

    #region TotalSong

    private readonly Property<int> _privateTotalSongProperty = new Property<int>();
    public Property<int> TotalSongProperty
    {
        get
        {
            return _privateTotalSongProperty;
        }
    }
    public int TotalSong
    {
        get
        {
            return TotalSongProperty.GetValue();
        }
        set
        {
            TotalSongProperty.SetValue(value);
        }
    }
    #endregion

    #region EasyVisible

    private readonly Property<bool> _privateEasyVisibleProperty = new Property<bool>();
    public Property<bool> EasyVisibleProperty
    {
        get
        {
            return _privateEasyVisibleProperty;
        }
    }
    public bool EasyVisible
    {
        get
        {
            return EasyVisibleProperty.GetValue();
        }
        set
        {
            EasyVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region NormalVisible

    private readonly Property<bool> _privateNormalVisibleProperty = new Property<bool>();
    public Property<bool> NormalVisibleProperty
    {
        get
        {
            return _privateNormalVisibleProperty;
        }
    }
    public bool NormalVisible
    {
        get
        {
            return NormalVisibleProperty.GetValue();
        }
        set
        {
            NormalVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region ExpertVisible

    private readonly Property<bool> _privateExpertVisibleProperty = new Property<bool>();
    public Property<bool> ExpertVisibleProperty
    {
        get
        {
            return _privateExpertVisibleProperty;
        }
    }
    public bool ExpertVisible
    {
        get
        {
            return ExpertVisibleProperty.GetValue();
        }
        set
        {
            ExpertVisibleProperty.SetValue(value);
        }
    }



    #endregion

    #region Local song

    /// <summary>
    /// Creates two separate SongItem objects from one XmlSongData: one for RockSongTable and, for
    /// the first ten songs, one for LocalSong. Changing one item's Score does not change the other.
    /// </summary>
    public void AddLocalSong(XmlSongData song)
    {
        // The counter is incremented before use, so Ids run 1, 2, 3 and so on. The n-th call
        // therefore gives Id n.
        numberLocalSong++;
        RockSongTable.Add(new SongItem(_root)
        {
            Id = numberLocalSong,
            Name = song.Name,
            Band = song.Band,
            Url = song.Url,
            Length = song.Length,
            IsPreloadSong = false,
        });

        // Only Ids 1 to 10 reach LocalSong. The eleventh and later songs appear only in
        // RockSongTable.
        if (numberLocalSong < 11)
        {
            LocalSong.Add(new SongItem(_root)
            {
                Id = numberLocalSong,
                Name = song.Name,
                Band = song.Band,
                Url = song.Url,
                Length = song.Length,
                IsPreloadSong = false,
                Visible = true
            });
        }
    }

    /// <summary>
    /// Adds ten placeholder items with Ids 1 to 10 named "Temp". Unlike the entries from
    /// AddLocalSong, these do not set Visible, and each call appends ten more.
    /// </summary>
    public void SetupLocalSong()
    {
        for (int i = 1; i < 11; i++)
        {
            LocalSong.Add(new SongItem(_root)
            {
                Id = i,
                Name = "Temp",
                Url = "Temp",
                IsPreloadSong = false
            });
        }
    }
    #endregion

    #region Rock song

    /// <summary>
    /// Appends 999 identical entries with Ids 1 to 999, because the loop stops before 1000.
    /// </summary>
    public void SetupRockSong()
    {
        for (int i = 1; i < 1000; i++)
        {
            RockSongTable.Add(new SongItem(_root)
            {
                Id = i,
                Name = "Canon Rock",
                Url = "CanonRock",
                IsPreloadSong = false
            });
        }
    }

    #endregion

    #region Preload song

    /// <summary>
    /// The three built-in songs get Ids 0, 1 and 2, which equal their positions in SongTable. Their
    /// Id therefore also indexes the classic score string.
    /// </summary>
    public void SetupPreloadSong()
    {
        SongTable.Add(new SongItem(_root)
        {
            Id = 0,
            Name = "Jingle Bells",
            Url = "JingleBells",
            IsPreloadSong = true,
        });

        SongTable.Add(new SongItem(_root)
        {
            Id = 1,
            Name = "Canon Rock",
            Url = "CanonRock",
            IsPreloadSong = true,
        });

        SongTable.Add(new SongItem(_root)
        {
            Id = 2,
            Name = "Me Duele",
            Url = "me_duele",
            IsPreloadSong = true,
        });
    }
    #endregion
    
    #region Classic Score

    /// <summary>
    /// Reads the saved classic scores and assigns the i-th number to the i-th item of SongTable.
    /// For example, "120,0,45" sets Jingle Bells to 120, Canon Rock to 0 and Me Duele to 45. An
    /// empty string leaves every score unchanged.
    /// </summary>
    private void LoadClassicScore()
    {
        string data = Data.LoadString("ScoreClassic@");
        if (data == string.Empty)
        {
            return;
        }

        string[] scores = data.Split(',');
        for (int i = 0; i < scores.Length; i++)
        {
            // int.Parse throws FormatException on a piece that is not an integer, such as the
            // empty piece in "5,,7". GetItem(i) also needs SongTable to have an item at position
            // i.
            SongTable.GetItem(i).Score = int.Parse(scores[i]);
        }
    }

    #endregion

    #region Rock score

    /// <summary>
    /// Same format and loop as LoadClassicScore, but for RockSongTable. It must run after that
    /// table is filled, because it only updates existing items and adds none.
    /// </summary>
    public void LoadRockScore()
    {
        string data = Data.LoadString("ScoreRock@");

        if (data == string.Empty)
        {
            return;
        }

        string[] scores = data.Split(',');
        for (int i = 0; i < scores.Length; i++)
        {
            RockSongTable.GetItem(i).Score = int.Parse(scores[i]);
        }
    }

    /// <summary>
    /// Writes RockSongTable scores in table order, for example scores 10, 0 and 25 give "10,0,25".
    /// An empty table saves an empty string, which LoadRockScore treats as nothing stored.
    /// </summary>
    public void SaveRockScore()
    {
        string data = string.Empty;
        for (int i = 0; i < RockSongTable.Count; i++)
        {
            // A comma is added after every entry except the last, so the string has no trailing
            // comma and splitting it gives exactly Count pieces.
            if (i != RockSongTable.Count - 1)
            {
                data += RockSongTable.GetItem(i).Score + ",";
            }
            else
            {
                data += RockSongTable.GetItem(i).Score;
            }
        }

        Data.SaveString("ScoreRock@", data);
    }
    #endregion

    /// <summary>
    /// Writes SongTable scores in the same comma-separated format that LoadClassicScore reads.
    /// </summary>
    public void SaveClassicScore()
    {
        string data = string.Empty;
        for (int i = 0; i < SongTable.Count; i++)
        {
            if (i != SongTable.Count - 1)
            {
                data += SongTable.GetItem(i).Score + ",";
            }
            else
            {
                data += SongTable.GetItem(i).Score;
            }
        }

        Data.SaveString("ScoreClassic@", data);
    }

    /// <summary>
    /// Sums the Score of every item in both SongTable and RockSongTable, starting from zero each
    /// time. TotalScore is not updated when a score changes until this method is called again.
    /// </summary>
    public void GetTotalScore()
    {
        int totalScore = 0;
        for (int i = 0; i < SongTable.Count; i++)
        {
            totalScore += SongTable.GetItem(i).Score;
        }
        for (int i = 0; i < RockSongTable.Count; i++)
        {
            totalScore += RockSongTable.GetItem(i).Score;
        }
        TotalScore = totalScore;
    }

    #region Play

    /// <summary>
    /// Play, More, Rate and Setting only forward the click to the matching model method.
    /// </summary>
    public void Play()
    {
        _root.Model.MenuOnClickPlay();
    }
    #endregion

    #region More

    public void More()
    {
        _root.Model.MenuOnClickMoreGame();
    }

    #endregion

    #region Rate

    public void Rate()
    {
        _root.Model.MenuOnClickRateGame();
    }

    /// <summary>
    /// Easy, Normal and Expert work like radio buttons. Each one sets its own flag, clears the
    /// other two, and then stores the matching PlayMode through the model.
    /// </summary>
    public void Easy()
    {
        EasyVisible = true;
        NormalVisible = false;
        ExpertVisible = false;
        _root.Model.SaveMode(GenerateSongData.PlayMode.Easy);
    }

    public void Normal()
    {
        EasyVisible = false;
        NormalVisible = true;
        ExpertVisible = false;
        _root.Model.SaveMode(GenerateSongData.PlayMode.Normal);
    }

    public void Expert()
    {
        EasyVisible = false;
        NormalVisible = false;
        ExpertVisible = true;
        _root.Model.SaveMode(GenerateSongData.PlayMode.Expert);
    }

    public void Setting()
    {
        _root.Model.MenuOnClickSetting();
    }
    #endregion

}

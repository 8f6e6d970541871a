/*
 * Drives the game's screen flow by toggling visibility flags on the view-model root, enabling the
 * camera and touch input, and handing the chosen song to the song generator. The saved difficulty
 * is read once in Start and rewritten by SaveMode. SelectSongOnClickSelect stores the chosen song
 * id and the rock flag, and MenuOnClickPlaySong later uses them to look the song up in the preload
 * or the local table. Local songs are loaded from disk by a coroutine that fills shared clip
 * fields and an error flag before generation starts. Hit grades and the score are counted during
 * play, shown digit by digit at the end, and reset on each way out of a song.
 */
using UnityEngine;
using System.Collections;
using NativeToolboxLib;

[System.Serializable]// Level logical management
public class GameLogic : UIController
{
    /// <summary>
    /// Searched by SettingOnClickThumbSound, inactive children included, for every sound component
    /// whose volume the sound slider sets.
    /// </summary>
    public GameObject RootGameObject;

    public InfiniteListPopulator InfiList;
    public ViewModel ViewModel;

    public GuitarGameplay Guitar;
    public GenerateSongData GenerateSong;
    public SongPlayer Song;
    public MediaPlayer MediaPlayer;
    public TouchControl Touch;
    public CompanyInfo Info;
    public Camera MainCamera;

    public AudioSource AudioBackground;
    public AudioSource AudioGame;

    public AdMobUIManager AdMobAndroid;

    public Animator AnimatorLightCenter;
    public Animator AnimatorLight;
    public Animator AnimatorDisc;
    public Animator AnimatorEffect;

    public UITable PreloadTable;
    public UITable LocalTable;
    
    public LocalSong LocalSong;

    [HideInInspector]
    public int TotalScore;

    /// <summary>
    /// Cached from ViewModel.Root at the top of Start, before its first yield, so Update and every
    /// handler read it after Start has begun.
    /// </summary>
    private Root _root;
    /// <summary>
    /// Difficulty handed to the song generator. It stays Normal until Start reads the saved
    /// preference or SaveMode replaces it.
    /// </summary>
    private GenerateSongData.PlayMode _genMode = GenerateSongData.PlayMode.Normal;

    /// <summary>
    /// Id of the last song chosen from the local table, kept at -1 until one is chosen; GetIdLocal
    /// returns it.
    /// </summary>
    private int _lastIdLocal = -1;

    #region setup

    private const int NumberLocalSong = 5;

    [HideInInspector]
    private const string Url = "https://files.example/songs/";


    #endregion

    public AudioClip[] PreLoadClip;

    /// <summary>
    /// Static, so it is shared by all instances; Start creates it, and Vibration relies on Start
    /// having run first.
    /// </summary>
    private static Vibrator _vibration;

    /// <summary>
    /// Once-only guards: each table is repositioned only the first time its screen is opened.
    /// </summary>
    public bool _isResPreload;
    public bool _isResLocal;

    void Awake()
    {
        // A sleep timeout of -1 is Unity's never-sleep setting, so the screen stays lit during
        // play.
        Screen.sleepTimeout = -1;
        // Touch input stays off until a song starts; MenuOnClickPlayLocalSong and
        // PauseOnClickResume turn it on.
        Touch.enabled = false;
    }

    public void Vibration()
    {
        _vibration.Vibrate(50);
    }

    private IEnumerator Start()
    {
        _vibration = new Vibrator();
        _vibration.Init();

        _root = ViewModel.Root;
        // PlayerPrefs returns an empty string for a missing key. On first run the code stores "1"
        // and keeps the Normal default. Otherwise "0" means Easy, "1" means Normal, and any other
        // value, including the "2" that SaveMode writes, means Expert.
        var gMode = PlayerPrefs.GetString("GenMode@");
        if (gMode == string.Empty)
        {
            PlayerPrefs.SetString("GenMode@", "1");
            _root.Menu.NormalVisible = true;
        }
        else
        {
            switch (gMode)
            {
                case "0":
                    _genMode = GenerateSongData.PlayMode.Easy;
                    _root.Menu.EasyVisible = true;
                    break;
                case "1":
                    _genMode = GenerateSongData.PlayMode.Normal;
                    _root.Menu.NormalVisible = true;
                    break;
                default:
                    _genMode = GenerateSongData.PlayMode.Expert;
                    _root.Menu.ExpertVisible = true;
                    break;
            }
        }
        // CoStartLights waits three seconds before triggering the lights. The loading overlay and
        // background music wait for it, so the loading screen stays up at least that long.
        yield return StartCoroutine(CoStartLights());
        _root.Menu.LoadingVisible = false;
        AudioBackground.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // The volume follows the slider only while settings are open; the last value stays in
        // place after they close.
        if (_root.Setting.Visible)
        {
            AudioBackground.volume = _root.Setting.Music;
            AudioGame.volume = _root.Setting.Music;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does nothing while pause, end-game or loading is shown. The branches are
            // separate ifs, but the back-to-menu branch hides SelectSong first, so the local-list
            // branch after it no longer matches in the same press; each press steps back one
            // level.
            if (!_root.Pause.Visible && !_root.Endgame.Visible && !_root.Menu.Loading)
            {
                if (_root.Menu.Visible)
                {
                    Application.Quit();
                }
                if (_root.SelectSong.Visible && (_root.SelectSong.LocalSongVisible == false))
                {
                    SendEventClick("SELECT_SONG_BACK_MENU");
                    _root.SelectSong.Visible = false;
                    _root.Menu.Visible = true;
                    MainCamera.enabled = true;
                }
                if (_root.SelectSong.Visible && _root.SelectSong.LocalSongVisible)
                {
                    SendEventClick("SELECT_LOCAL_SONG_BACK_SELECT");
                    _root.SelectSong.LocalSongVisible = false;
                    _root.SelectSong.Visible = true;
                }
                if (_root.Setting.Visible)
                {
                    SendEventClick("SETTING_BACK_MENU");
                    _root.Setting.Visible = false;
                    _root.Menu.Visible = true;
                    MainCamera.enabled = true;
                }
                if (_root.Ingame.Visible)
                {
                    IngameOnBackPause();
                }
            }
        }
    }

    /// <summary>
    /// The body is empty, so the event names passed to it throughout the class have no effect here.
    /// </summary>
    void SendEventClick(string eventName)
    {
    }

    /// <summary>
    /// Pages hold ten rows: page p copies RockSongTable rows p*10 to p*10+9 into the ten display
    /// slots. For example, with 23 songs, page 2 fills slots 0–2 from rows 20–22 and hides slots
    /// 3–9. Next is hidden once the page reaches TotalPage - 1.
    /// </summary>
    public void NextPageListSong()
    {
        _root.Menu.Page++;
        if (_root.Menu.Page == _root.Menu.TotalPage - 1)
        {
            _root.Menu.NextVisible = false;
        }
        _root.Menu.BackVisible = true;
        var p = _root.Menu.Page;
        for (var i = 0; i < 10; i++)
        {
            if (i + p * 10 < _root.Menu.TotalSong)
            {
                _root.Menu.LocalSong.GetItem(i).Id = _root.Menu.RockSongTable.GetItem(i + p * 10).Id;
                _root.Menu.LocalSong.GetItem(i).Name = _root.Menu.RockSongTable.GetItem(i + p * 10).Name;
                _root.Menu.LocalSong.GetItem(i).Band = _root.Menu.RockSongTable.GetItem(i + p * 10).Band;
                _root.Menu.LocalSong.GetItem(i).Url = _root.Menu.RockSongTable.GetItem(i + p * 10).Url;
                _root.Menu.LocalSong.GetItem(i).Visible = true;
            }
            else
            {
                _root.Menu.LocalSong.GetItem(i).Visible = false;
            }
        }
    }

    /// <summary>
    /// No TotalSong check is made here. Stepping back from a later page lands on a page whose ten
    /// rows all lie below that later page's start, so every slot is filled and shown.
    /// </summary>
    public void BackPageListSong()
    {
        _root.Menu.Page--;
        if (_root.Menu.Page == 0)
        {
            _root.Menu.BackVisible = false;
        }
        _root.Menu.NextVisible = true;
        var p = _root.Menu.Page;
        for (var i = 0; i < 10; i++)
        {
            _root.Menu.LocalSong.GetItem(i).Id = _root.Menu.RockSongTable.GetItem(i + p * 10).Id;
            _root.Menu.LocalSong.GetItem(i).Name = _root.Menu.RockSongTable.GetItem(i + p * 10).Name;
            _root.Menu.LocalSong.GetItem(i).Band = _root.Menu.RockSongTable.GetItem(i + p * 10).Band;
            _root.Menu.LocalSong.GetItem(i).Url = _root.Menu.RockSongTable.GetItem(i + p * 10).Url;
            _root.Menu.LocalSong.GetItem(i).Visible = true;
        }
    }

    private void PreRepostionPreloadTable()
    {
        PreloadTable.Reposition();
    }
    /// <summary>
    /// Repositions the preload table only on the first opening of the song selection;
    /// MenuOnClickPlay calls it.
    /// </summary>
    private void RepostionPreloadTable()
    {
        if (_isResPreload == false)
        {
            PreloadTable.Reposition();
            _isResPreload = true;
        }
    }

    /// <summary>
    /// Same once-only guard as the preload table, called from MenuOnClickRock.
    /// </summary>
    private void RepositionLocalTable()
    {
        if (_isResLocal == false)
        {
            LocalTable.Reposition();
            _isResLocal = true;
        }
    }

    /// <summary>
    /// Saves "0", "1" or "2", which Start maps back to Easy, Normal or Expert on the next launch.
    /// </summary>
    public void SaveMode(GenerateSongData.PlayMode m)
    {
        _genMode = m;
        switch (_genMode)
        {
            case GenerateSongData.PlayMode.Easy:
                SendEventClick("SELECTSONG_ON_CLICK_PLAY_PRELOAD_EASY");
                PlayerPrefs.SetString("GenMode@", "0");
                break;
            case GenerateSongData.PlayMode.Normal:
                SendEventClick("SELECTSONG_ON_CLICK_PLAY_PRELOAD_NORMAL");
                PlayerPrefs.SetString("GenMode@", "1");
                break;
            case GenerateSongData.PlayMode.Expert:
                SendEventClick("SELECTSONG_ON_CLICK_PLAY_PRELOAD_HARD");
                PlayerPrefs.SetString("GenMode@", "2");
                break;
        }
    }

    /// <summary>
    /// Fills the scrolling list from RockSongTable. The song area is hidden when that table is
    /// empty, and the local list is shown either way.
    /// </summary>
    public void SelectSongOnClickLocalSong()
    {
        //Init
        InfiList.Init(_root.Menu.RockSongTable);
        if (_root.Menu.RockSongTable.Count == 0)
        {
            _root.SelectSong.SongVisible = false;
        }
        else
        {
            _root.SelectSong.SongVisible = true;
        }
        _root.SelectSong.LocalSongVisible = true;
    }

    public int GetIdLocal()
    {
        return _lastIdLocal;
    }

    private int _lastId = 0;
    /// <summary>
    /// Leaves the local list for the preload selection. Clearing the rock flag makes
    /// MenuOnClickPlaySong search SongTable on the next play.
    /// </summary>
    public void SelectSongOnClickBack()
    {
        _root.SelectSong.IsLocalSelect = false;
        _root.SelectSong.FocusSong(_lastId + 1);
        _root.SelectSong.LocalSongVisible = false;
        _root.Menu.RockVisible = false;
        _root.SelectSong.Visible = true;
    }

    /// <summary>
    /// Both branches search their table linearly by id. If no row matches, only the banner is
    /// hidden and the previous selection stays.
    /// </summary>
    public void SelectSongOnClickSelect(int id, bool isPreload)
    {
        AdMobAndroid.HideBanner();

        if (isPreload)
        {
            for (int i = 0; i < _root.Menu.SongTable.Count; i++)
            {
                if (_root.Menu.SongTable.GetItem(i).Id == id)
                {
                    _lastId = id;
                    _root.SelectSong.FocusSong(i+1);
                    // The rock flag is what MenuOnClickPlaySong reads to choose between SongTable
                    // and RockSongTable.
                    _root.Menu.RockVisible = false;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < _root.Menu.RockSongTable.Count; i++)
            {
                if (_root.Menu.RockSongTable.GetItem(i).Id == id)
                {
                    _lastId = id;
                    // Only the local branch records the local id and switches on the
                    // local-selection display with the song's name.
                    _lastIdLocal = id;
                    _root.SelectSong.IsLocalSelect = true;
                    _root.SelectSong.SongName = _root.Menu.RockSongTable.GetItem(i).Name;
                    _root.SelectSong.FocusSong(4);
                    _root.SelectSong.LocalSongVisible = false;
                    _root.Menu.RockVisible = true;
                    _root.SelectSong.Visible = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts returns to the menu from pause. Starting at 2, the first PauseOnClickMenu raises it
    /// to 3 and shows the big banner, then resets it to 0. After that the big banner shows on every
    /// second return (0→1 no, 1→2 yes).
    /// </summary>
    private int _countPause = 2;
    public void MenuOnClickPlay()
    {
        SendEventClick("MENU_ON_CLICK_PLAY");
        _root.Menu.Visible = false;
        MainCamera.enabled = false;
        _root.SelectSong.Visible = true;
        AdMobAndroid.HideBanner();
        //Load song
        RepostionPreloadTable();
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so while the game is paused with timeScale 0 this 20-second
    /// wait does not advance.
    /// </summary>
    private IEnumerator CoEnableLight()
    {
        yield return new WaitForSeconds(20);
        AnimatorLight.gameObject.SetActive(true);
        AnimatorLight.SetTrigger("Play");
    }

    public void StartCoEnableLight()
    {
        StartCoroutine(CoEnableLight());
    }

    /// <summary>
    /// Looks up the song stored as _lastId in the table picked by the rock flag. A preload song
    /// starts at once with a bundled clip. A local song starts only after its file has loaded, in a
    /// coroutine.
    /// </summary>
    public void MenuOnClickPlaySong()
    {
        AudioBackground.Stop();
        AnimatorLight.gameObject.SetActive(false);
        if (!_root.Menu.RockVisible)
        {
            for (int i = 0; i < _root.Menu.SongTable.Count; i++)
            {
                if (_root.Menu.SongTable.GetItem(i).Id == _lastId)
                {
                    var song = _root.Menu.SongTable.GetItem(i);
                    _playingSong = song;
                    // The clip is taken at the same index as the song's row, so PreLoadClip must
                    // be in the same order as SongTable.
                    _currentClip = PreLoadClip[i];
                    // Preload songs pass -1 as the length, while local songs pass their stored
                    // length.
                    MediaPlayer.CurrentSongLength = -1;
                    PlayOnePreloadSong(song);
                    SendEventClick("SELECTSONG_ON_CLICK_PLAY_PRELOAD_SONG");
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < _root.Menu.RockSongTable.Count; i++)
            {
                if (_root.Menu.RockSongTable.GetItem(i).Id == _lastId)
                {
                    var song = _root.Menu.RockSongTable.GetItem(i);
                    _playingSong = song;
                    MediaPlayer.CurrentSongLength = song.Length;
                    StartCoroutine(CoPlayOneLocalSong(song, i));
                    SendEventClick("SELECTSONG_ON_CLICK_PLAY_LOCAL_SONG");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A preload song passes its single bundled clip as both the play clip and the visual clip; the
    /// local path loads two separate clips instead.
    /// </summary>
    private void PlayOnePreloadSong(SongItem song)
    {
        Debug.Log("PlayOnePreloadSong YYYYYYYYYYYYYYYYYYYYYYY");
        _root.SelectSong.Visible = false;
        _root.Menu.Loading = true;
        AnimatorDisc.SetTrigger("Play");
        GenerateSong.PlayLocalSong(song.Name, song.Band, _genMode, _currentClip, _currentClip);
        _root.Ingame.Score = 0;
        _root.Ingame.XValue = 1;
    }


    /// <summary>
    /// XORs the four 32-bit words of a fresh GUID into one value and formats it as uppercase hex
    /// without padding, so the result has 1 to 8 characters. For example, words 0x1, 0x2, 0x4 and
    /// 0x8 give 0xF, which formats as "F".
    /// </summary>
    private string GetFormNumber()
    {
        byte[] bytes = System.Guid.NewGuid().ToByteArray();
        return (System.BitConverter.ToUInt32(bytes, 0) ^ System.BitConverter.ToUInt32(bytes, 4)
             ^ System.BitConverter.ToUInt32(bytes, 8) ^ System.BitConverter.ToUInt32(bytes, 12)).ToString("X");  
    }

    /// <summary>
    /// Clips shared between the loaders and the generator. CoLoadLocalSong fills both;
    /// MenuOnClickPlaySong sets only _currentClip for a preload song.
    /// </summary>
    private AudioClip _currentClip;
    private SongItem _playingSong;
    private AudioClip _CurrentVisualClip;
    /// <summary>
    /// Set by CoLoadLocalSong and read by CoPlayOneLocalSong right after that coroutine finishes.
    /// </summary>
    private bool _loadError;

    private IEnumerator CoPlayOneLocalSong(SongItem song, int index)
    {
        _root.SelectSong.Visible = false;
        _root.Menu.Loading = true;
        AnimatorDisc.SetTrigger("Play");
        // Lets the current frame finish rendering with the loading state before the file load
        // starts.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(CoLoadLocalSong(song.Url));
        // On a failed load, restores the selection screen, lights and music that
        // MenuOnClickPlaySong had stopped, and never starts the generator.
        if (_loadError)
        {
            _root.Menu.Loading = false;
            _root.SelectSong.Visible = true;
            AnimatorLight.gameObject.SetActive(true);
            AudioBackground.Play();
            yield break;
        }
        Debug.Log("CoPlayOneLocalSong: " + song.Name);
        GenerateSong.PlayLocalSong(song.Name, song.Band, _genMode, _currentClip, _CurrentVisualClip);
        // Both clip references are cleared once the generator has them, so a later load starts
        // from empty fields.
        _currentClip = null;
        _CurrentVisualClip = null;
        _root.Ingame.Score = 0;
        _root.Ingame.XValue = 1;
    }

    /// <summary>
    /// Shows the in-game view, resets score and multiplier, and enables touch. It does not start
    /// song generation itself.
    /// </summary>
    public void MenuOnClickPlayLocalSong()
    {
        _root.Menu.Visible = false;
        MainCamera.enabled = false;
        _root.Ingame.Visible = true;
        _root.Ingame.Score = 0;
        _root.Ingame.XValue = 1;
        MainCamera.enabled = true;
        Touch.enabled = true;
        AudioBackground.Stop();
    }

    public void MenuOnClickClassic()
    {
    }

    public void MenuOnClickRock()
    {
        RepositionLocalTable();
    }

    public void MenuOnClickMoreGame()
    {
        SendEventClick("MENU_ON_CLICK_MORE_GAME");
        Info.OpenDeveloperPage();
    }

    public void MenuOnClickRateGame()
    {
        SendEventClick("MENU_ON_CLICK_RATE_GAME");
        Info.RateApp();
    }

    public void MenuOnClickSetting()
    {
        SendEventClick("MENU_ON_CLICK_OPTION");
        _root.Menu.Visible = false;
        MainCamera.enabled = false; 
        _root.Setting.Visible = true;
    }

    /// <summary>
    /// Both pause handlers run the same steps. timeScale 0 also freezes scaled-time coroutines such
    /// as CoShowEffectText and CoEnableLight until PauseOnClickResume sets it back to 1.
    /// </summary>
    public void IngameOnBackPause()
    {
        SendEventClick("INGAME_BACK_PAUSE");
        Guitar.Pause();
        GenerateSong.PauseGenerate();
        Time.timeScale = 0;
        _root.Pause.Visible = true;
        MainCamera.enabled = false;
        Touch.enabled = false;

        AdMobAndroid.ShowBanner();
    }
    public void IngameOnClickPause()
    {
        SendEventClick("INGAME_ON_CLICK_PAUSE");
        Guitar.Pause();
        GenerateSong.PauseGenerate();
        Time.timeScale = 0;
        _root.Pause.Visible = true;
        MainCamera.enabled = false;
        Touch.enabled = false;
        AdMobAndroid.ShowBanner();
    }

    public void ShowEffectCombo()
    {
        _root.Ingame.ComboVisible = true;
        _root.Ingame.ProcessComboDisplay();
        AnimatorEffect.SetTrigger("Show");
    }

    public void HideEffectCombo()
    {
        _root.Ingame.ComboVisible = false;
    }

    /// <summary>
    /// Each grade text shows briefly through the coroutine; only "miss" also plays the effect
    /// animation.
    /// </summary>
    public void ShowEffectText(string text)
    {
        StartCoroutine(CoShowEffectText(text));
        if (text == "miss")
        {
            AnimatorEffect.SetTrigger("Show");

        }
    }

    /// <summary>
    /// The text stays up for 0.4 seconds of scaled time, then hides. A newer call overwrites the
    /// text, but the older coroutine may hide it early.
    /// </summary>
    private IEnumerator CoShowEffectText(string text)
    {
        _root.Ingame.EffectText = text;
        _root.Ingame.EffectVisible = true;
        yield return new WaitForSeconds(0.4f);
        _root.Ingame.EffectVisible = false;
    }

    private float _oldScore = 0;
    private int _numPerfect = 0;
    private int _numGreat = 0;
    private int _numGood = 0;
    private int _numBad = 0;
    private int _numMiss = 0;

    /// <summary>
    /// Acts only when the whole-number part of the score changes. For example, going from 120.4 to
    /// 120.9 is ignored, while 121.0 is handled. The grade bonus (perfect 20, great 10, good 5, bad
    /// 0) is added to the displayed score only, and _oldScore keeps the raw value. So raw 300 with
    /// a perfect shows 320, and a following raw 310 with a great shows 320, not 330.
    /// </summary>
    public void IngameUpdateScore(float score, string textScore)
    {
        if ((int) score != (int) _oldScore)
        {
            _oldScore = score;
            var v = 0;
            switch (textScore)
            {
                case "perfect":
                    v = 20; _numPerfect++;
                    break;
                case "great":
                    v = 10; _numGreat++;
                    break;
                case "good":
                    v = 5; _numGood++;
                    break;
                case "bad":
                    _numBad++;
                    break;
            }
            ShowEffectText(textScore);
            _root.Ingame.Score = score;
            _root.Ingame.Score += v;
        }
    }

    private float _oldX = 0;
    private float _maxCombo = 0;
    
    /// <summary>
    /// Uses the same whole-number filter as the score: the multiplier display is updated only when
    /// its integer part changes.
    /// </summary>
    public void IngameUpdateX(float x)
    {
        if ((int)x != (int)_oldX)
        {
            _oldX = x;
            _root.Ingame.XValue = x;
        }
    }

    /// <summary>
    /// Ends a song. It switches to the end-game screen, keeps the song's best score, lays out the
    /// score digits, fills in the hit statistics, then resets the per-song counters.
    /// </summary>
    public void IngameFinshSong()
    {
        AdMobAndroid.ShowBigBanner();

        SendEventClick("FINISH_SONG");
        AnimatorLight.gameObject.SetActive(true);
        AnimatorLight.SetTrigger("Play");
        MainCamera.enabled = false;

        Touch.enabled = false;
        _root.Ingame.Visible = false;
        _root.Endgame.Visible = true;
        _root.Ingame.ComboVisible = false;
        _root.Ingame.EffectVisible = false;
        //Show Score

        _root.Endgame.SongName = LocalSong.LocalSongData.Name;
        _root.Endgame.EvenVisible = false;
        _root.Endgame.OddVisible = false;
        _root.Endgame.Score1Visible = false;
        _root.Endgame.Score2Visible = false;
        _root.Endgame.Score3Visible = false;
        _root.Endgame.Score4Visible = false;
        _root.Endgame.Score5Visible = false;
        _root.Endgame.Score6Visible = false;
        // The float score is truncated to an int before it is compared with the best score and
        // split into digits.
        var s = (int) _root.Ingame.Score;
        var str = s.ToString();
        // The song keeps its best score, saved with the rest of its table.
        if (s > _playingSong.Score)
        {
            _playingSong.Score = s;
            if (_playingSong.IsPreloadSong)
            {
                _root.Menu.SaveClassicScore();
            }
            else
            {
                _root.Menu.SaveRockScore();
            }
            // The total score is recomputed only when a new best has just been saved.
            _root.Menu.GetTotalScore();
        }
        //Check socre
        if (s > 99999)
        {
            _root.Endgame.EvenVisible = true;
            _root.Endgame.Score1Visible = true;
            _root.Endgame.Score2Visible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score4Visible = true;
            _root.Endgame.Score5Visible = true;
            _root.Endgame.Score6Visible = true;
            _root.Endgame.Score1 = str.Substring(0, 1);
            _root.Endgame.Score2 = str.Substring(1, 1);
            _root.Endgame.Score3 = str.Substring(2, 1);
            _root.Endgame.Score4 = str.Substring(3, 1);
            _root.Endgame.Score5 = str.Substring(4, 1);
            _root.Endgame.Score6 = str.Substring(5, 1);
        }
        else if (s > 9999)
        {
            _root.Endgame.OddVisible = true;
            _root.Endgame.Score1Visible = true;
            _root.Endgame.Score2Visible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score4Visible = true;
            _root.Endgame.Score5Visible = true;
            _root.Endgame.Score1 = str.Substring(0, 1);
            _root.Endgame.Score2 = str.Substring(1, 1);
            _root.Endgame.Score3 = str.Substring(2, 1);
            _root.Endgame.Score4 = str.Substring(3, 1);
            _root.Endgame.Score5 = str.Substring(4, 1);
        }
        else if (s > 999)
        {
            _root.Endgame.EvenVisible = true;
            _root.Endgame.Score2Visible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score4Visible = true;
            _root.Endgame.Score5Visible = true;
            _root.Endgame.Score2 = str.Substring(0, 1);
            _root.Endgame.Score3 = str.Substring(1, 1);
            _root.Endgame.Score4 = str.Substring(2, 1);
            _root.Endgame.Score5 = str.Substring(3, 1);
        }
        else if (s > 99)
        {
            _root.Endgame.OddVisible = true;
            _root.Endgame.Score2Visible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score4Visible = true;
            _root.Endgame.Score2 = str.Substring(0, 1);
            _root.Endgame.Score3 = str.Substring(1, 1);
            _root.Endgame.Score4 = str.Substring(2, 1);
        }
        else if (s > 9)
        {
            _root.Endgame.EvenVisible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score4Visible = true;
            _root.Endgame.Score3 = str.Substring(0, 1);
            _root.Endgame.Score4 = str.Substring(1, 1);
        }
        else
        {
            _root.Endgame.OddVisible = true;
            _root.Endgame.Score3Visible = true;
            _root.Endgame.Score3 = s.ToString();
        }
        _root.Endgame.NoteHit = Guitar.GetNumNotesHit();
        // The note total is hits plus misses. For example, 45 hits and 5 misses make 50 notes, and
        // Floor(45/50*100) gives 90 percent.
        _root.Endgame.MaxNote = _root.Endgame.NoteHit + Guitar.GetNumNotesMissed();
        _root.Endgame.Streak = Guitar.GetMaximumStreak();
        // NoteHit and MaxNote are floats, so this divides as floats; a song with no notes is 0%.
        _root.Endgame.Percent = _root.Endgame.MaxNote > 0 ? Mathf.Floor(_root.Endgame.NoteHit/_root.Endgame.MaxNote*100f) : 0;
        _root.Endgame.MaxCombo = Guitar.GetMaxCombo();
        _root.Endgame.Miss = (int)Guitar.GetNumNotesMissed();
        _root.Endgame.Bad = _numBad;
        _root.Endgame.Good = _numGood;
        _root.Endgame.Great = _numGreat;
        _root.Endgame.Perfect = _numPerfect;
        
        // Per-song counters are cleared so the next song starts from zero; the pause-menu, select
        // and replay exits clear the same set.
        _oldX = 0;
        _maxCombo = 0;
        _numMiss = 0;
        _numBad = 0;
        _numGood = 0;
        _numGreat = 0;
        _numPerfect = 0;
        _oldScore = 0;
        _root.Ingame.Combo = 0;
    }

    public void SettingOnClickVibrate()
    {
    }
    public void SettingOnClickEffect()
    {
    }
    public void SettingOnClickThumbMusic(float val)
    {
    }
    public void SettingOnClickThumbSound(float val)
    {
        // Passing true includes inactive children, so sounds on hidden screens also take the new
        // volume.
        var lstSound = RootGameObject.GetComponentsInChildren<UIPlaySound>(true);
        foreach (var uiSound in lstSound)
        {
            uiSound.volume = val;
        }
    }

    public void SettingOnClickBack()
    {
        _root.Menu.Visible = true;
        MainCamera.enabled = true;
        _root.Setting.Visible = false;
    }

    public void PauseOnClickResume()
    {
        SendEventClick("PAUSE_ON_CLICK_RESUME");
        AdMobAndroid.HideBanner();

        // Time scale is restored before the guitar and generator resume, so they continue at
        // normal speed.
        Time.timeScale = 1;
        Guitar.Resume();
        GenerateSong.ResumeGenerate();
        _root.Pause.Visible = false;
        MainCamera.enabled = true;
        Touch.enabled = true;
    }

    public void PauseOnClickMenu()
    {
        SendEventClick("PAUSE_ON_CLICK_MENU");
        _countPause++;
        if (_countPause >= 2)
        {
            AdMobAndroid.ShowBigBanner();
            _countPause = 0;
        }
        AdMobAndroid.HideBanner();
        // Pause left timeScale at 0. Without resetting it, scaled-time waits such as CoEnableLight
        // would never finish back in the menu.
        Time.timeScale = 1;
        AnimatorLight.gameObject.SetActive(true);
        AnimatorLight.SetTrigger("Play");
        
        Guitar.StopPlaying();
        _root.Ingame.Visible = false;
        _root.Pause.Visible = false;
        MainCamera.enabled = true;
        Touch.enabled = false;
        _root.Menu.Visible = true;
        _root.Menu.SelectSongVisible = true;

        _oldX = 0;
        _maxCombo = 0;
        _numMiss = 0;
        _numBad = 0;
        _numGood = 0;
        _numGreat = 0;
        _numPerfect = 0;
        _oldScore = 0;
        _root.Ingame.Combo = 0;
        _root.Ingame.ComboVisible = false;
        _root.Ingame.EffectVisible = false;
        // Frees assets no longer referenced, such as clips from the song just left, before the
        // menu music restarts.
        Resources.UnloadUnusedAssets();
        AudioBackground.Play();
    }

    public void EndgameOnClickSelect()
    {
        SendEventClick("ENDGAME_ON_CLICK_SELECT_SONG");

        AdMobAndroid.HideBanner();

        Guitar.StopPlaying();
        _root.Ingame.Visible = false;
        _root.Pause.Visible = false;
        _root.Endgame.Visible = false;
        _root.SelectSong.Visible = true;
        _oldX = 0;
        _maxCombo = 0;
        _numMiss = 0;
        _numBad = 0;
        _numGood = 0;
        _numGreat = 0;
        _numPerfect = 0;
        _oldScore = 0;
        _root.Ingame.Combo = 0;
        _root.Ingame.ComboVisible = false;
        _root.Ingame.EffectVisible = false;
        Resources.UnloadUnusedAssets();
        AudioBackground.Play();
    }

    /// <summary>
    /// Keeps _lastId and the rock flag, so MenuOnClickPlaySong replays the same song from the same
    /// table. A local song's file is loaded again.
    /// </summary>
    public void EndgameOnClickReplay()
    {
        SendEventClick("ENDGAME_ON_CLICK_REPLAY");
        AdMobAndroid.HideBanner();

        Guitar.StopPlaying();
        
        _root.Endgame.Visible = false;
        _root.Ingame.Visible = false;
        _root.SelectSong.Visible = false;
        _root.Menu.Loading = true;

        _oldX = 0;
        _maxCombo = 0;
        _numMiss = 0;
        _numBad = 0;
        _numGood = 0;
        _numGreat = 0;
        _numPerfect = 0;
        _oldScore = 0;
        _root.Ingame.Combo = 0;
        _root.Ingame.ComboVisible = false;
        _root.Ingame.EffectVisible = false;
        Resources.UnloadUnusedAssets();
        
        MenuOnClickPlaySong();
    }

    #region Load local file
    private IEnumerator CoLoadLocalSong(string url)
    {
        Debug.Log("Start Load song URL: " + url);
        var urlFinal = string.Empty;
        if (!url.StartsWith("file:"))
        {
            urlFinal = "file://" + url;
        }
        else
        {
            urlFinal = url;
        }
        Debug.Log("Load song URL: " + urlFinal);
        
        var www = new WWW(urlFinal);
        yield return www;
        // A moved or unreadable file gives no clip; the caller goes back to the song list.
        _loadError = !string.IsNullOrEmpty(www.error);
        if (_loadError)
        {
            Debug.Log("Load song error: " + www.error);
            yield break;
        }
        // Two separate streamed, non-3D clips are made from the same download. The loop polls once
        // per frame until both are ready to play.
        _currentClip = www.GetAudioClip(false, true);
        _CurrentVisualClip = www.GetAudioClip(false, true);
        while (!_currentClip.isReadyToPlay || !_CurrentVisualClip.isReadyToPlay)
        {
            yield return null;
        }
        Debug.Log("Load song URL: DONE");
    }

    #endregion

    #region Load local file (.wav type)

    private bool _isCheckPage = false;

    /// <summary>
    /// Loads a .wav from persistent storage and gives it to the first playlist entry with a
    /// matching name. The error is only logged, and if no name matches the clip is not kept.
    /// </summary>
    private IEnumerator CoLoadSong(string songNameUrl, string songName)
    {
        WWW www;
        // Android and iOS use two slashes after "file:", while other platforms use three.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW("file://" + Application.persistentDataPath + '/' + songNameUrl + ".wav");
        }
        else
        {
            www = new WWW("file:///" + Application.persistentDataPath + '/' + songNameUrl + ".wav");
        }
        yield return www;
        Debug.Log("LOad www: " + www.error);
        for (var i = 0; i < Guitar.Playlist.Length; i++)
        {
            if (Guitar.Playlist[i].Name == songName)
            {
                Guitar.Playlist[i].BackgroundTrack = www.GetAudioClip();
                break;
            }
        }
    }
    #endregion
    

    /// <summary>
    /// Both light animators start after three seconds of scaled time, and Start waits for this
    /// before leaving the loading screen.
    /// </summary>
    private IEnumerator CoStartLights()
    {
        yield return new WaitForSeconds(3);
        AnimatorLight.SetTrigger("Play");
        AnimatorLightCenter.SetTrigger("Play");
    }
}

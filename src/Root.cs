using EZData;

/// <summary>
/// The root view model that every panel binds to: the model that the screens forward their buttons
/// to, and one view model for each screen.
/// </summary>
public class Root : Context
{
    public Root(GameLogic model)
    {
        Model = model;
        Menu = new MenuScreen(this);
        SelectSong = new SelectSongScreen(this);
        Ingame = new IngameScreen(this);
        Pause = new PauseScreen(this);
        Endgame = new EndgameScreen(this);
        Setting = new SettingScreen(this);
        Download = new DownloadScreen(this);
    }

    public GameLogic Model { get; private set; }
    public MenuScreen Menu { get; private set; }
    public SelectSongScreen SelectSong { get; private set; }
    public IngameScreen Ingame { get; private set; }
    public PauseScreen Pause { get; private set; }
    public EndgameScreen Endgame { get; private set; }
    public SettingScreen Setting { get; private set; }
    public DownloadScreen Download { get; private set; }
}

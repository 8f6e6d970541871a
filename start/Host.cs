/*
 * Builds the game's scene by hand and drives it from text commands. The constructor creates each
 * object and fills the fields the inspector would set. Start hands the scene to Engine.Load, and
 * from then on Run parses each command, acts on the view models, the model or the Engine's input,
 * and advances one FrameTime frame. Show prints state by reflecting over Root's screens.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EZData;
using UnityEngine;

/// <summary>
/// The host's part, which Unity plays in the game: builds the scene as the inspector wires it,
/// runs the frames, and turns typed commands into the presses, keys and touches of a player.
/// </summary>
public class Host
{
    /// <summary>
    /// Every frame advances a fixed thirtieth of a second, whatever real time it takes.
    /// </summary>
    public const float FrameTime = 1 / 30f;

    public readonly GameLogic Logic;
    private readonly ButtonOnClick _button;

    public Host(string dataFolder)
    {
        Engine.Reset(dataFolder);
        // ViewModel.Awake builds the Root from its Model field, and the other components find this
        // object by the name ViewModel. The Root holds the GameLogic only if Awake runs after the
        // next lines set Model.
        var viewModel = new GameObject("ViewModel").AddComponent<ViewModel>();
        Logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        viewModel.Model = Logic;
        Logic.ViewModel = viewModel;
        Logic.Song = new GameObject("Song").AddComponent<SongPlayer>();
        Logic.Guitar = new GameObject("Guitar").AddComponent<GuitarGameplay>();
        Logic.GenerateSong = new GameObject("GenerateSong").AddComponent<GenerateSongData>();
        Logic.MediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
        Logic.Touch = new GameObject("Touch").AddComponent<TouchControl>();
        Logic.LocalSong = new GameObject("LocalSong").AddComponent<LocalSong>();
        Logic.InfiList = new GameObject("InfiList").AddComponent<InfiniteListPopulator>();
        Logic.Info = new GameObject("Info").AddComponent<CompanyInfo>();
        Logic.Info.DeveloperPageUrl = "https://store.example/developer";
        Logic.Info.AppPageUrl = "https://store.example/app";
        Logic.MainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        Logic.AudioBackground = new GameObject("AudioBackground").AddComponent<AudioSource>();
        Logic.AudioBackground.clip = Blank("Background", 120);
        Logic.AudioGame = new GameObject("AudioGame").AddComponent<AudioSource>();
        Logic.AnimatorLightCenter = new GameObject("LightCenter").AddComponent<Animator>();
        Logic.AnimatorLight = new GameObject("Light").AddComponent<Animator>();
        Logic.AnimatorDisc = new GameObject("Disc").AddComponent<Animator>();
        Logic.AnimatorEffect = new GameObject("Effect").AddComponent<Animator>();
        Logic.AdMobAndroid = new GameObject("AdMob").AddComponent<AdMobUIManager>();
        // The built-in songs' art is not in the repository: blank clips, in SongTable's order.
        Logic.PreLoadClip = new[] { Blank("JingleBells", 5), Blank("CanonRock", 5), Blank("me_duele", 5) };

        Logic.RootGameObject = new GameObject("UIRoot");
        Logic.PreloadTable = Child(Logic.RootGameObject, "PreloadTable").AddComponent<UITable>();
        Logic.LocalTable = Child(Logic.RootGameObject, "LocalTable").AddComponent<UITable>();
        for (var i = 0; i < 3; i++)
        {
            Child(Logic.PreloadTable.gameObject, "Song" + i);
            Child(Logic.LocalTable.gameObject, "Local" + i);
            var sound = Child(Logic.RootGameObject, "Sound" + i);
            sound.AddComponent<UIPlaySound>();
            // The last one sits on a hidden panel.
            sound.SetActive(i < 2);
        }

        var lines = new GameObject("SpawnLine").AddComponent<SpawnLineIngame>();
        var prefabs = new GameObject("Prefabs");
        // The prefab parent is inactive, so the nine templates are never activeInHierarchy. Show's
        // Lines count therefore includes only the copies that are alive.
        prefabs.SetActive(false);
        lines.LineParticle = Enumerable.Range(0, 9).Select(i =>
        {
            var line = Child(prefabs, "Line" + i);
            line.AddComponent<EffectSettings>();
            line.AddComponent<AutoDestroy>();
            return line;
        }).ToArray();
        lines.StartPoint = new GameObject("StartPoint").transform;
        lines.EndPoint = Enumerable.Range(0, 4).Select(i => new GameObject("EndPoint" + i)).ToArray();

        _button = new GameObject("Button").AddComponent<ButtonOnClick>();
        _button.UIController = Logic;
    }

    public Root Root
    {
        get { return Logic.ViewModel.Root; }
    }

    /// <summary>Ends the building of the scene; frames run from the next command on.</summary>
    public void Start()
    {
        Engine.Load();
    }

    public void Frame()
    {
        Engine.Frame(FrameTime);
    }

    /// <summary>Carries out one typed command; each one but wait and show runs one frame after it.</summary>
    public void Run(string command)
    {
        // Runs of spaces give no empty words. A blank command returns at once and runs no frame.
        var words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Any failure, such as a missing word, a bad number or an unknown name, is caught and
        // printed, and the command still runs its one frame.
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Waits in whole frames. With wait 1, t is about 0 after 30 frames, which is
                    // below half a frame, so the loop stops at 30; the half-frame bound keeps
                    // float drift from changing that count. The loop also stops early once
                    // Engine.Quit is set.
                    for (var t = float.Parse(words[1], CultureInfo.InvariantCulture); t > FrameTime / 2 && !Engine.Quit; t -= FrameTime)
                    {
                        Frame();
                    }
                    return;
                case "show":
                    Show();
                    return;
                case "set":
                    var path = words[1].Split('.');
                    var owner = Walk(path);
                    var property = owner.GetType().GetProperty(path.Last());
                    // For set Setting.Music 0.5, Walk returns Root.Setting, the float property
                    // Music is found, and 0.5 is converted with the invariant culture.
                    property.SetValue(owner, Convert.ChangeType(words[2], property.PropertyType, CultureInfo.InvariantCulture));
                    break;
                case "send":
                    _button.OnMessage = words[1];
                    _button.Parameter = words.Length > 2 ? words[2] : "";
                    _button.SendMessage("OnClick");
                    break;
                case "slide":
                    Logic.SendMessage(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "tap":
                    // Taps the middle of a column. With a width of 800, tap 2 gives x 500, and
                    // TouchControl maps 500 * 4 / 800 = 2.5 back to string 2.
                    Engine.Tap(new Vector2((int.Parse(words[1]) + 0.5f) * Screen.width / 4, 0));
                    break;
                default:
                    var button = words[0].Split('.');
                    var target = Walk(button);
                    // Any other first word is a path to a parameterless method. Endgame.Replay
                    // walks to Root.Endgame and invokes Replay, and a single word names a method
                    // on Root itself.
                    target.GetType().GetMethod(button.Last(), Type.EmptyTypes).Invoke(target, null);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection calls wrap the thrown exception in TargetInvocationException, so its
            // inner exception carries the real message.
            var inner = e is TargetInvocationException ? e.InnerException : e;
            Console.WriteLine("Can't do '" + command + "': " + inner.Message);
        }
        Frame();
    }

    /// <summary>
    /// Prints the menu's state, each other screen that is visible, the notes in flight, the line
    /// effects alive and the local list's rows while it shows.
    /// </summary>
    public void Show()
    {
        // Menu always prints. Any other screen prints only while its Visible is true, and Model is
        // skipped because it is not a screen.
        foreach (var screen in typeof(Root).GetProperties().Where(p => p.Name != "Model"))
        {
            var value = screen.GetValue(Root);
            if (screen.Name == "Menu" || (bool)value.GetType().GetProperty("Visible").GetValue(value))
            {
                Print(screen.Name, value);
            }
        }
        if (Logic.Guitar.IsPlaying)
        {
            // Each note shows the seconds until it reaches the hit line. The value goes negative
            // once the note has passed the line, until the guitar counts the miss.
            Console.WriteLine("Notes: " + string.Join(" ", Logic.Guitar.Notes.Select(n =>
                "string " + n.String + " in " + (n.Time - Logic.Song.SongTime).ToString("0.00", CultureInfo.InvariantCulture) + "s")));
        }
        Console.WriteLine("Lines: " + Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<EffectSettings>() != null));
        if (Root.SelectSong.LocalSongVisible)
        {
            Console.WriteLine("List: " + string.Join(" | ", Logic.InfiList.Rows.Select(r => r.Id + " " + r.Name)));
        }
    }

    private object Walk(string[] path)
    {
        object target = Root;
        foreach (var name in path.Take(path.Length - 1))
        {
            // A step through a collection is an index: when the current object's type name starts
            // with Collection, the word is parsed as an int and passed to GetItem.
            target = target.GetType().Name.StartsWith("Collection")
                ? target.GetType().GetMethod("GetItem").Invoke(target, new object[] { int.Parse(name) })
                : target.GetType().GetProperty(name).GetValue(target);
        }
        return target;
    }

    private static void Print(string name, object context)
    {
        // Only primitive and string properties print, which skips the Property<T> getters. Each
        // Collection<SongItem> then prints its items indented, one line per row.
        var values = context.GetType().GetProperties()
            .Where(p => p.PropertyType.IsPrimitive || p.PropertyType == typeof(string))
            .Select(p => p.Name + "=" + Convert.ToString(p.GetValue(context), CultureInfo.InvariantCulture));
        Console.WriteLine(name + ": " + string.Join(" ", values));
        foreach (var table in context.GetType().GetProperties().Where(p => p.PropertyType == typeof(Collection<SongItem>)))
        {
            var songs = (Collection<SongItem>)table.GetValue(context);
            for (var i = 0; i < songs.Count; i++)
            {
                Print("  " + table.Name + "." + i, songs.GetItem(i));
            }
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static AudioClip Blank(string name, int seconds)
    {
        // 8000 samples per second on one channel, so Blank("Background", 120) makes 960000
        // samples, a 120-second clip.
        return AudioClip.Create(name, seconds * 8000, 1, 8000, false);
    }
}

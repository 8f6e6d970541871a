/*
 * Walks the menu, song select, settings, pause and end screens by typed commands, key presses and
 * sent messages, checking visibility flags, PlayerPrefs, audio fields and log lines. Songs played
 * here are built-in ones, whose end comes within the 8 s waits used. Difficulty is stored under
 * "GenMode@" as a code, and a later Game reads the value left by an earlier one in the same
 * process.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The screens and the menu flow, through typed commands.</summary>
public class ScreenTests
{
    [Fact]
    public void StartShowsLoadingForThreeSecondsAndKeepsTheDifficulty()
    {
        var folder = System.IO.Directory.CreateTempSubdirectory("guitar").FullName;
        // A 2.5 s start wait leaves the loading screen up; one more second, 3.5 s in all, passes
        // the three seconds and shows the menu.
        var game = new Game(folder, null, 2.5f);
        Assert.True(game.Root.Menu.LoadingVisible);
        game.Run("wait 1");
        Assert.False(game.Root.Menu.LoadingVisible);
        Assert.Contains("LightCenter animation: Play", game.Log);
        Assert.True(game.Logic.AudioBackground.isPlaying);
        // A fresh start saves code "1" and shows Normal.
        Assert.Equal("1", PlayerPrefs.GetString("GenMode@"));
        Assert.True(game.Root.Menu.NormalVisible);

        game.Run("Menu.Easy");
        // Easy's choice is read back by a new Game on the same folder.
        Assert.True(new Game(folder).Root.Menu.EasyVisible);
        // A stored code of 5 is none of the three button codes, yet shows Expert and not Normal.
        PlayerPrefs.SetString("GenMode@", "5");
        var expert = new Game(folder);
        Assert.True(expert.Root.Menu.ExpertVisible);
        Assert.False(expert.Root.Menu.NormalVisible);
    }

    [Fact]
    public void DifficultyButtonsSetOneFlagAndSaveTheirCode()
    {
        var menu = new Game().Root.Menu;
        foreach (var mode in new[] { "Easy:0", "Expert:2", "Normal:1" })
        {
            var name = mode.Split(':');
            // Reflection calls the Easy, Expert and Normal methods by name, bypassing typed
            // commands; each saves its code 0, 2 or 1 and leaves only its own flag set.
            menu.GetType().GetMethod(name[0]).Invoke(menu, null);
            Assert.Equal(name[1], PlayerPrefs.GetString("GenMode@"));
            Assert.Equal(new[] { name[0] == "Easy", name[0] == "Normal", name[0] == "Expert" },
                new[] { menu.EasyVisible, menu.NormalVisible, menu.ExpertVisible });
        }
    }

    [Fact]
    public void PlayOpensSongSelectAndLaysThePreloadTableOutOnce()
    {
        var game = new Game();
        game.Run("Menu.Play");
        Assert.True(game.Root.SelectSong.Visible);
        Assert.False(game.Root.Menu.Visible);
        var rows = GameObject.Find("Song1").transform;
        // The first Play puts the Song1 row at y -100; once moved to 7, leaving and playing again
        // keeps 7, so the layout runs only once.
        Assert.Equal(-100, rows.position.y);

        rows.position = new Vector3(0, 7, 0);
        game.Run("key Escape", "Menu.Play");
        Assert.Equal(7, rows.position.y);
    }

    [Fact]
    public void BackFromTheLocalListKeepsTheBuiltInSongFocused()
    {
        var game = new Game();
        // Row 2 lights Song3; opening the local list and backing out keeps it lit instead of the
        // default Song1.
        game.Run("Menu.Play", "Menu.SongTable.2.Select");
        Assert.True(game.Root.SelectSong.Song3Visible);
        game.Run("SelectSong.SelectSong", "SelectSong.OnClickBack");
        Assert.True(game.Root.SelectSong.Song3Visible);
        Assert.False(game.Root.SelectSong.Song1Visible);
    }

    [Fact]
    public void SettingsSetTheVolumesAndGoBack()
    {
        var game = new Game();
        // One music value sets both the background and the game volume.
        game.Run("Menu.Setting", "set Setting.Music 0.4");
        Assert.True(game.Root.Setting.Visible);
        Assert.Equal(0.4f, game.Logic.AudioBackground.volume);
        Assert.Equal(0.4f, game.Logic.AudioGame.volume);

        game.Run("slide SettingOnClickThumbSound 0.3");
        // The true argument includes inactive objects, so all three button sounds take the sound
        // volume.
        var sounds = game.Logic.RootGameObject.GetComponentsInChildren<UIPlaySound>(true);
        Assert.Equal(3, sounds.Length);
        Assert.All(sounds, s => Assert.Equal(0.3f, s.volume));

        game.Run("send SettingOnClickBack");
        Assert.True(game.Root.Menu.Visible);
        Assert.False(game.Root.Setting.Visible);
    }

    [Fact]
    public void MoreAndRateOpenTheStorePages()
    {
        var game = new Game();
        game.Run("Menu.More", "Menu.Rate");
        // Each button writes its store page to the log instead of opening it.
        Assert.Contains("OpenURL https://store.example/developer", game.Log);
        Assert.Contains("OpenURL https://store.example/app", game.Log);
    }

    [Fact]
    public void BackKeyMovesUpOneLevelAndIsIgnoredWhilePausedOrFinished()
    {
        var game = new Game();
        // Escape in the local list closes only the list, the next Escape leaves song select for
        // the menu, and from settings it returns to the menu.
        game.Run("Menu.Play", "SelectSong.SelectSong", "key Escape");
        Assert.True(game.Root.SelectSong.Visible);
        Assert.False(game.Root.SelectSong.LocalSongVisible);
        game.Run("key Escape");
        Assert.True(game.Root.Menu.Visible);
        Assert.False(game.Root.SelectSong.Visible);
        game.Run("Menu.Setting", "key Escape");
        Assert.True(game.Root.Menu.Visible);
        Assert.False(game.Root.Setting.Visible);

        // In play Escape opens pause, a second Escape leaves pause as it is, and on the end screen
        // Escape shows no pause.
        game.Run("Menu.Play", "SelectSong.Play", "key Escape");
        Assert.True(game.Root.Pause.Visible);
        game.Run("key Escape");
        Assert.True(game.Root.Pause.Visible);
        game.Run("Pause.Resume", "wait 8", "key Escape");
        Assert.True(game.Root.Endgame.Visible);
        Assert.False(game.Root.Pause.Visible);

        // From the end screen to song select, one Escape reaches the menu and the next, at the
        // menu, quits.
        game.Run("Endgame.Select", "key Escape", "key Escape");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void PauseHoldsTheGameAndTheMenuTripShowsEveryOtherInterstitial()
    {
        var game = new Game();
        game.Run("Menu.Play", "SelectSong.Play", "wait 1", "Ingame.Pause");
        var held = game.SongTime;
        game.Run("wait 1");
        // Paused, timeScale is 0 and touch is off, so the song clock holds over a 1 s wait; Resume
        // sets timeScale back to 1 and the clock moves on.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(held, game.SongTime);
        Assert.True(game.Root.Pause.Visible);
        Assert.False(game.Logic.Touch.enabled);

        game.Run("Pause.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(game.SongTime > held);
        Assert.True(game.Logic.Touch.enabled);

        // Three trips of Play, Pause and back to the menu show the interstitial on the first and
        // third only, counted by the new log lines each trip adds.
        var trips = new int[3];
        for (var i = 0; i < 3; i++)
        {
            var before = Count(game.Log, "Ad: interstitial shown");
            game.Run("Menu.Play", "SelectSong.Play", "Ingame.Pause", "Pause.Menu");
            trips[i] = Count(game.Log, "Ad: interstitial shown") - before;
            Assert.True(game.Root.Menu.Visible);
        }
        Assert.Equal(new[] { 1, 0, 1 }, trips);
    }

    [Fact]
    public void EndScreenSelectsOrReplays()
    {
        var game = new Game();
        game.Run("Menu.Play", "Menu.SongTable.1.Select", "SelectSong.Play", "wait 8");
        game.Run("Endgame.Select");
        Assert.True(game.Root.SelectSong.Visible);
        Assert.False(game.Root.Endgame.Visible);

        game.Run("SelectSong.Play", "wait 8", "Endgame.Replay");
        Assert.True(game.Root.Ingame.Visible);
        Assert.False(game.Root.Endgame.Visible);
        Assert.Equal("Canon Rock", game.Logic.LocalSong.LocalSongData.Name);
    }

    [Fact]
    public void AdsShowOnPauseAndFinishUnlessNoAdIsSet()
    {
        var game = new Game();
        game.Run("Menu.Play", "SelectSong.Play", "Ingame.Pause");
        // The banner shows on pause and hides on resume, each as the last log line; finishing the
        // song shows an interstitial.
        Assert.EndsWith("Ad: banner shown", game.Log.Trim());
        game.Run("Pause.Resume");
        Assert.EndsWith("Ad: banner hidden", game.Log.Trim());
        game.Run("wait 8");
        Assert.Contains("Ad: interstitial shown", game.Log);

        // The inspector runs before Host.Start, so NoAd is set before any ad could show, and no
        // "Ad:" line is logged at all.
        var quiet = new Game(null, host => host.Logic.AdMobAndroid.NoAd = true);
        quiet.Run("Menu.Play", "SelectSong.Play", "Ingame.Pause", "Pause.Resume", "wait 8", "Endgame.Select");
        Assert.DoesNotContain("Ad:", quiet.Log);
    }

    [Fact]
    public void KeyMSpawnsALineEveryThirdOfASecondThatAutoDestroyRemoves()
    {
        var game = new Game();
        // After M, three lines exist at 1 s; by 6 s about eighteen would have spawned, so 14 left
        // shows older ones removed, and the first clone aims at an EndPoint object.
        game.Run("key M", "wait 1", "show");
        Assert.Contains("Lines: 3", game.Log);
        game.Run("wait 5", "show");
        Assert.EndsWith("Lines: 14", game.Log.Trim());
        Assert.StartsWith("EndPoint", GameObject.Find("Line0(Clone)").GetComponent<EffectSettings>().Target.name);
    }

    [Fact]
    public void ButtonsSendTheirMessageWithTheParameter()
    {
        var game = new Game();
        // MenuOnClickRock lays Local1 out at -100 once; a second send leaves the moved row alone,
        // and a word after a message name is passed as its parameter.
        game.Run("send MenuOnClickRock");
        var row = GameObject.Find("Local1").transform;
        Assert.Equal(-100, row.position.y);
        row.position = new Vector3(0, 7, 0);
        game.Run("send MenuOnClickRock");
        Assert.Equal(7, row.position.y);

        game.Run("send ShowEffectText great");
        Assert.Equal("great", game.Root.Ingame.EffectText);
    }

    internal static int Count(string text, string part)
    {
        // Counts non-overlapping matches by how much the text shrinks when they are removed: "ab
        // ab" with "ab" gives (5 - 1) / 2 = 2.
        return (text.Length - text.Replace(part, "").Length) / part.Length;
    }
}

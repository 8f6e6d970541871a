/*
 * Most tests fill a temp data folder with WAV files from Game.Beats and check how the game turns
 * them into the local song table, a ten-row page view, a playable selection and a stored best
 * score. Rows follow file names, so song00, song01 and on come out in order. A new Game reads
 * PlayerPrefs again, which shows scores surviving into a second run over the same folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Local songs from the data folder, their list and pages, and the best scores.</summary>
public class LocalSongTests
{
    /// <summary>The names in a table, "-" for a hidden row unless every row counts.</summary>
    private static string[] Names(EZData.Collection<SongItem> songs, bool all = false)
    {
        // Reads every row by index; with all false a hidden row becomes "-", so a short last page
        // reads as names then dashes.
        return Enumerable.Range(0, songs.Count).Select(songs.GetItem).Select(s => all || s.Visible ? s.Name : "-").ToArray();
    }

    private static string[] Range(int from, int count)
    {
        // Two-digit names match what WithSongs writes, e.g. Range(20, 3) is song20, song21,
        // song22.
        return Enumerable.Range(from, count).Select(i => "song" + i.ToString("00")).ToArray();
    }

    [Fact]
    public void WavFilesInTheDataFolderBecomeTheLocalSongs()
    {
        var menu = Game.WithSongs(12).Root.Menu;
        // The full table holds all twelve songs, while the page view shows only the first ten.
        Assert.Equal(Range(0, 12), Names(menu.RockSongTable, true));
        Assert.Equal(Range(0, 10), Names(menu.LocalSong));
        Assert.Equal(0.1f, menu.RockSongTable.GetItem(0).Length, 3);
        Assert.True(menu.HasLocalSong);
        // Twelve songs at ten per page give two pages; on the first page only Next shows.
        Assert.Equal(new[] { 12, 2 }, new[] { menu.TotalSong, menu.TotalPage });
        Assert.Equal(new[] { true, false }, new[] { menu.NextVisible, menu.BackVisible });
    }

    [Fact]
    public void TheLocalListPicksASongThatPlaysFromItsFile()
    {
        var game = Game.WithSongs(2, 1);
        game.Run("Menu.Play", "SelectSong.SelectSong", "show");
        Assert.True(game.Root.SelectSong.SongVisible);
        // show prints the list as a count from 1 and a name per song, joined by " | ".
        Assert.Contains("List: 1 song00 | 2 song01", game.Log);

        game.Run("Menu.RockSongTable.1.Select");
        var select = game.Root.SelectSong;
        // Picking a row marks the selection as local and closes the list.
        Assert.Equal(new[] { true, true, false }, new[] { select.IsLocalSelect, select.SongLocalVisible, select.LocalSongVisible });
        Assert.Equal("song01", select.SongName);

        // Choosing a built-in song, backing out and reopening the local selection returns to the
        // local song picked before.
        game.Run("Menu.SongTable.0.Select", "SelectSong.OnClickBack", "SelectSong.SelectLocalSong");
        Assert.Equal(new[] { true, true }, new[] { select.IsLocalSelect, select.SongLocalVisible });
        // Escape pressed right after Play does not open the pause screen, and the game plays
        // song01 from its 1 s file.
        game.Run("SelectSong.Play", "key Escape", "wait 0.2");
        Assert.True(game.Root.Ingame.Visible);
        Assert.False(game.Root.Pause.Visible);
        Assert.Equal("song01", game.Logic.LocalSong.LocalSongData.Name);
        Assert.Equal(1, game.Root.Ingame.MaxLength);
    }

    [Fact]
    public void NextAndBackPageThroughTheSongsTenAtATime()
    {
        var game = Game.WithSongs(23);
        var menu = game.Root.Menu;
        game.Run("SelectSong.Next");
        Assert.Equal(Range(10, 10), Names(menu.LocalSong));
        Assert.True(menu.NextVisible);
        game.Run("SelectSong.Next");
        // The third page has three songs; its other seven rows are hidden, Next hides and Back
        // shows.
        Assert.Equal(Range(20, 3).Concat(Enumerable.Repeat("-", 7)), Names(menu.LocalSong));
        Assert.Equal(new[] { false, true }, new[] { menu.NextVisible, menu.BackVisible });
        game.Run("SelectSong.Back");
        Assert.Equal(Range(10, 10), Names(menu.LocalSong));
        Assert.True(menu.BackVisible);
        game.Run("SelectSong.Back");
        Assert.Equal(Range(0, 10), Names(menu.LocalSong));
        Assert.Equal(new[] { true, false }, new[] { menu.NextVisible, menu.BackVisible });
    }

    [Fact]
    public void TheBestScoreIsKeptAndComesBackOnTheNextRun()
    {
        var folder = Directory.CreateTempSubdirectory("guitar").FullName;
        Game.Beats(Path.Combine(folder, "beats.wav"), 3);
        var game = new Game(folder);
        game.Run("Menu.Play", "Menu.RockSongTable.0.Select", "SelectSong.Play", "wait 0.1");
        // Two hits on the 3 s song score 220, stored as that row's best.
        game.HitNext();
        game.HitNext();
        game.Run("wait 4");
        Assert.Equal(new[] { "2", "2", "0" }, new[] { game.Root.Endgame.Score2, game.Root.Endgame.Score3, game.Root.Endgame.Score4 });
        Assert.Equal(220, game.Root.Menu.RockSongTable.GetItem(0).Score);
        // An untapped replay scores less, and the total stays 220, so a lower run does not replace
        // the best.
        game.Run("Endgame.Replay", "wait 6");
        Assert.Equal(220, game.Root.Menu.TotalScore);
        // Built-in scores are stored as one comma list; row 2 reads the third value, 7, and the
        // total 232 is the local 220 plus 5, 0 and 7.
        PlayerPrefs.SetString("ScoreClassic@", "5,0,7");

        // A new Game over the same folder reads the stored best back.
        var next = new Game(folder).Root.Menu;
        Assert.Equal(220, next.RockSongTable.GetItem(0).Score);
        Assert.Equal(7, next.SongTable.GetItem(2).Score);
        Assert.Equal(232, next.TotalScore);
    }

    [Fact]
    public void ASongWhoseFileIsGoneOrUnreadableGoesBackToTheList()
    {
        var folder = Directory.CreateTempSubdirectory("guitar").FullName;
        File.WriteAllText(Path.Combine(folder, "bad.wav"), "not a wave");
        Game.Beats(Path.Combine(folder, "song.wav"), 1);
        var game = new Game(folder);
        // bad.wav sorts before song.wav; the unreadable file still gets a row, with length 0, and
        // the good one its 1 s.
        Assert.Equal(new[] { 0f, 1f }, new[] { game.Root.Menu.RockSongTable.GetItem(0).Length, game.Root.Menu.RockSongTable.GetItem(1).Length });

        File.Delete(Path.Combine(folder, "song.wav"));
        // Row 1 now names a deleted file and row 0 unreadable text; each try to play leaves song
        // select shown, no loading and the menu music playing, with no exception printed.
        foreach (var row in new[] { "1", "0" })
        {
            game.Run("Menu.Play", "Menu.RockSongTable." + row + ".Select", "SelectSong.Play", "wait 0.5");
            Assert.Equal(new[] { true, false, false }, new[] { game.Root.SelectSong.Visible, game.Root.Ingame.Visible, game.Root.Menu.Loading });
            Assert.True(game.Logic.AudioBackground.isPlaying);
        }
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void AnEmptyDataFolderHasNoLocalSongs()
    {
        // With no folder given, a fresh empty temp folder is used, so the local table is empty and
        // show prints the list label with nothing after it.
        var game = new Game();
        game.Run("Menu.Play", "SelectSong.SelectSong", "show");
        Assert.False(game.Root.Menu.HasLocalSong);
        Assert.Equal(0, game.Root.Menu.RockSongTable.Count);
        Assert.False(game.Root.SelectSong.SongVisible);
        Assert.Contains("List: " + System.Environment.NewLine, game.Log);
        Assert.DoesNotContain("Exception", game.Log);
    }
}

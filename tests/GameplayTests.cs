/*
 * Drives whole play sessions by typed commands through Game and checks screen fields, audio state
 * and log lines at set points in song time. Most tests write a beats WAV with a tone every 0.25 s,
 * whose onsets the notes are built from, and reach it through the local list with PlayBeats. The
 * rest play the built-in song with its blank clip.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Songs, notes, taps and the finish, through typed commands.</summary>
public class GameplayTests
{
    /// <summary>
    /// Picks the difficulty first, then opens the local list and plays row 0, the only song,
    /// beats.wav, in the new folder; the closing wait 0.1 runs the first tenth of a second of play
    /// before the caller measures anything.
    /// </summary>
    private static Game PlayBeats(string mode, float seconds)
    {
        var folder = Directory.CreateTempSubdirectory("guitar").FullName;
        Game.Beats(Path.Combine(folder, "beats.wav"), seconds);
        var game = new Game(folder);
        game.Run("Menu." + mode, "Menu.Play", "SelectSong.SelectSong", "Menu.RockSongTable.0.Select", "SelectSong.Play", "wait 0.1");
        return game;
    }

    [Fact]
    public void BuiltInSongLoadsPlaysItsBlankClipAndEndsWithAnEmptyScore()
    {
        var game = new Game();
        game.Run("Menu.Play", "Menu.SongTable.0.Select", "SelectSong.Play");
        Assert.Contains("Disc animation: Play", game.Log);
        Assert.False(game.Root.Menu.Loading);
        Assert.True(game.Root.Ingame.Visible);
        Assert.Equal(0, game.Root.Ingame.Score);
        Assert.Equal(1, game.Root.Ingame.XValue);
        Assert.True(game.Logic.Touch.enabled);

        // A blank clip yields no notes, yet the game track still plays; after 8 s in all the song
        // has ended with nothing to count.
        game.Run("wait 4");
        Assert.Empty(game.Logic.Guitar.Notes);
        Assert.True(game.Logic.AudioGame.isPlaying);
        game.Run("wait 4");
        Assert.True(game.Root.Endgame.Visible);
        Assert.Equal("0", game.Root.Endgame.Score3);
        Assert.Equal(0, game.Root.Endgame.Percent);
        // Touch input, on at the start of play, is off once the end screen shows.
        Assert.False(game.Logic.Touch.enabled);
    }

    [Fact]
    public void NotesComeFromTheOnsetsFewerOnEasyAndReachTheLineWithTheTrack()
    {
        var easy = PlayBeats("Easy", 6);
        easy.Run("wait 1.9");
        var easyNotes = easy.Logic.Guitar.Notes.Count;
        var expert = PlayBeats("Expert", 6);
        expert.Run("wait 1.9");
        // Both counts are taken at the same point, so Easy must keep at least two notes and at
        // most half of what Expert keeps.
        Assert.InRange(easyNotes, 2, expert.Logic.Guitar.Notes.Count / 2);
        // Each Expert note time lies within 0.1 of a multiple of 0.25 s, the period Beats writes
        // with, so notes sit on the onsets.
        Assert.All(expert.Logic.Guitar.Notes, n => Assert.InRange(n.Time * 4 - System.Math.Round(n.Time * 4), -0.1, 0.1));
        Assert.True(expert.Logic.Guitar.Notes.Select(n => n.String).Distinct().Count() > 1);

        // Frames are stepped one at a time until the song clock reaches the fifth note; the game
        // audio must then be at most one frame past that note's time, so track and notes share a
        // clock.
        var note = expert.Logic.Guitar.Notes[4];
        while (expert.SongTime < note.Time) expert.Host.Frame();
        Assert.InRange(expert.Logic.AudioGame.time - note.Time, 0, Host.FrameTime);
        Assert.Equal(6, expert.Root.Ingame.MaxLength);
    }

    [Fact]
    public void TapsAreRatedByDistanceAndAMissBreaksTheCombo()
    {
        var game = PlayBeats("Normal", 6);
        // A tap in the perfect band at multiplier 1 scores 120 and shows combo digit 1.
        game.HitNext();
        Assert.Equal(120, game.Root.Ingame.Score);
        Assert.Equal("perfect", game.Root.Ingame.EffectText);
        Assert.True(game.Root.Ingame.EffectVisible);
        Assert.Equal("combo1", game.Root.Ingame.One);
        // After ten hits in a row the multiplier rises to 2 and the two-digit combo reads 1 then
        // 0.
        for (var i = 0; i < 9; i++) game.HitNext();
        Assert.Equal(2, game.Root.Ingame.XValue);
        Assert.True(game.Root.Ingame.Combo2Visible);
        Assert.Equal(new[] { "combo1", "combo0" }, new[] { game.Root.Ingame.One, game.Root.Ingame.Two });
        var score = game.Root.Ingame.Score;

        // Taps on all four strings with no note near change neither score nor combo.
        game.Run("tap 0", "tap 1", "tap 2", "tap 3");
        Assert.Equal(score, game.Root.Ingame.Score);
        Assert.Equal(10, game.Root.Ingame.Combo);

        // Tapping two frames earlier than HitNext's usual point rates the note great; the expected
        // gain, 130, is written out term by term.
        game.HitNext(2 * Host.FrameTime);
        Assert.Equal("great", game.Root.Ingame.EffectText);
        Assert.Equal(score - 20 + 2 * 70 + 10, game.Root.Ingame.Score);

        // The next notes pass untapped: the miss shows, a 50 ms vibration is logged, the combo
        // hides and the multiplier falls to 1; 0.45 s later the effect label has gone.
        game.Run("wait 0.9");
        Assert.Equal("miss", game.Root.Ingame.EffectText);
        Assert.Contains("Vibrate 50 ms", game.Log);
        Assert.False(game.Root.Ingame.ComboVisible);
        Assert.Equal(1, game.Root.Ingame.XValue);
        game.Run("wait 0.45");
        Assert.False(game.Root.Ingame.EffectVisible);
    }

    [Fact]
    public void ProgressFollowsTheSongUpToItsLength()
    {
        var game = new Game();
        game.Run("Menu.Play", "SelectSong.Play", "wait 3");
        // The built-in song lasts 5 s; after a 3 s wait the bar equals the song clock to three
        // places and sits near 1, so the clock reads about two seconds less than the time since
        // Play.
        Assert.Equal(5, game.Root.Ingame.MaxLength);
        Assert.Equal(game.SongTime, game.Root.Ingame.Length, 3);
        Assert.InRange(game.Root.Ingame.Length, 0.9f, 1.1f);
    }

    [Fact]
    public void FinishShowsTheCountsAndTheNextSongStartsFromZero()
    {
        // Three seconds of beats give six notes on Normal; four are hit, so Percent is 4 of 6 cut
        // down to 66, and two are misses.
        var game = PlayBeats("Normal", 3);
        for (var i = 0; i < 4; i++) game.HitNext();
        game.Run("wait 3");
        var end = game.Root.Endgame;
        Assert.True(end.Visible);
        Assert.Equal("beats", end.SongName);
        Assert.Equal(new[] { true, false }, new[] { end.OddVisible, end.EvenVisible });
        Assert.Equal(new[] { "4", "2", "0" }, new[] { end.Score2, end.Score3, end.Score4 });
        Assert.Equal(new float[] { 4, 6, 66 }, new[] { end.NoteHit, end.MaxNote, end.Percent });
        Assert.Equal(new[] { 4, 4, 2, 0, 0, 0, 4 }, new[] { end.Streak, end.MaxCombo, end.Miss, end.Bad, end.Good, end.Great, end.Perfect });

        // An untapped replay shows the counts reset rather than added: all six notes miss, none
        // are hit and the best combo is 0.
        game.Run("Endgame.Replay", "wait 6");
        Assert.Equal(new float[] { 0, 6, 0 }, new[] { end.NoteHit, end.MaxNote, end.Percent });
        Assert.Equal(new[] { 0, 6, 0 }, new[] { end.Perfect, end.Miss, end.MaxCombo });
    }

    [Fact]
    public void PauseHoldsTrackAndNotesAndLeavingStopsTheSong()
    {
        // Paused at 3 s, the note count and audio position stay put over the next 2 s and the
        // track is stopped.
        var game = PlayBeats("Expert", 4);
        game.Run("wait 3", "Ingame.Pause");
        var notes = game.Logic.Guitar.Notes.Count;
        var heard = game.Logic.AudioGame.time;
        game.Run("wait 2");
        Assert.Equal(notes, game.Logic.Guitar.Notes.Count);
        Assert.Equal(heard, game.Logic.AudioGame.time);
        Assert.False(game.Logic.AudioGame.isPlaying);
        // After resuming to the end, 16 misses match the 4 s file's onsets at 0.25 s, so the pause
        // neither dropped nor doubled any note.
        game.Run("Pause.Resume", "wait 4");
        Assert.Equal(16, game.Root.Endgame.Miss);

        // Leaving from the pause menu clears the notes and stops the track, and the end screen
        // never shows even after the song's length has passed.
        game.Run("Endgame.Replay", "wait 3", "Ingame.Pause", "Pause.Menu", "wait 4");
        Assert.Empty(game.Logic.Guitar.Notes);
        Assert.False(game.Logic.AudioGame.isPlaying);
        Assert.False(game.Root.Endgame.Visible);
    }
}

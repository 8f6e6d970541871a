using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game as the start builds it, in a data folder of its own, with what it prints.
/// </summary>
public class Game
{
    public readonly string Folder;
    public readonly Host Host;
    private readonly StringWriter _log = new StringWriter();

    public Game(string folder = null, Action<Host> inspector = null, float startWait = 3.5f)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("guitar").FullName;
        Console.SetOut(_log);
        Host = new Host(Folder);
        if (inspector != null) inspector(Host);
        Host.Start();
        Run("wait " + startWait.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public Root Root { get { return Host.Root; } }
    public GameLogic Logic { get { return Host.Logic; } }
    public string Log { get { return _log.ToString(); } }
    public float SongTime { get { return Logic.Song.SongTime; } }

    public void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    /// <summary>Taps the next note's string when the tap's frame brings it within half a frame (plus early) of the hit line.</summary>
    public GuitarGameplay.Note HitNext(float early = 0)
    {
        var note = Logic.Guitar.Notes.OrderBy(n => n.Time).First();
        while (note.Time - SongTime > Host.FrameTime * 1.5f + early) Host.Frame();
        Run("tap " + note.String);
        return note;
    }

    /// <summary>Writes a mono 8 kHz WAV with a 40 ms tone every period seconds, silent between.</summary>
    public static void Beats(string path, float seconds, float period = 0.25f)
    {
        using (var writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
        {
            for (var i = 0; i < seconds * 8000; i++)
            {
                var t = i / 8000f % period;
                writer.WriteSample(t < 0.04f ? 0.5f * (float)Math.Sin(2 * Math.PI * (440 + 110 * (int)(i / 8000f / period)) * t) : 0);
            }
        }
    }

    /// <summary>Starts the game with local songs named song00, song01... in a new folder.</summary>
    public static Game WithSongs(int count, float seconds = 0.1f)
    {
        var folder = Directory.CreateTempSubdirectory("guitar").FullName;
        for (var i = 0; i < count; i++) Beats(Path.Combine(folder, "song" + i.ToString("00") + ".wav"), seconds);
        return new Game(folder);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a song's notes from the onsets in its visual clip and hands them to the guitar on its own
/// clock. That clock starts with the guitar's lead-in, so it runs ahead of the heard track by the
/// notes' travel time and each note reaches the hit line when its onset is heard.
/// </summary>
public class GenerateSongData : MonoBehaviour
{
    public enum PlayMode
    {
        Easy,
        Normal,
        Expert
    }

    // Mean square of a window below which it counts as silence.
    private const float MinEnergy = 0.0001f;

    private readonly List<GuitarGameplay.Note> _notes = new List<GuitarGameplay.Note>();
    private Root _root;
    private int _next;
    private float _clock;
    private bool _generating;
    private bool _paused;

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    public void PlayLocalSong(string name, string band, PlayMode mode, AudioClip clip, AudioClip visualClip)
    {
        _root.Model.LocalSong.LocalSongData = new XmlSongData { Name = name, Band = band, Length = clip.length };
        _root.Model.Guitar.StartPlaying(clip);
        FindNotes(visualClip, mode);
        _next = 0;
        _clock = 0;
        _paused = false;
        _generating = true;
        _root.Menu.Loading = false;
        _root.Model.MenuOnClickPlayLocalSong();
        _root.Model.StartCoEnableLight();
    }

    public void PauseGenerate()
    {
        _paused = true;
    }

    public void ResumeGenerate()
    {
        _paused = false;
    }

    void Update()
    {
        if (!_generating || _paused)
        {
            return;
        }
        // The guitar stops when the song is left or has ended, and no note follows then.
        if (!_root.Model.Guitar.IsPlaying)
        {
            _generating = false;
            return;
        }
        _clock += Time.deltaTime;
        while (_next < _notes.Count && _notes[_next].Time <= _clock)
        {
            _root.Model.Guitar.AddNote(_notes[_next++]);
        }
    }

    /// <summary>
    /// An onset is a 20 ms window much louder than the ones before it. Easy needs a sharper rise
    /// and a longer gap since the last note, Expert a smaller rise and a shorter gap. The string
    /// comes from the window's zero crossings, so the same audio and mode give the same notes.
    /// </summary>
    private void FindNotes(AudioClip clip, PlayMode mode)
    {
        _notes.Clear();
        var rise = mode == PlayMode.Easy ? 2.5f : mode == PlayMode.Normal ? 1.8f : 1.4f;
        var gap = mode == PlayMode.Easy ? 0.6f : mode == PlayMode.Normal ? 0.3f : 0.15f;
        var data = new float[clip.samples * clip.channels];
        clip.GetData(data, 0);
        var window = clip.frequency / 50;
        var average = 0f;
        var last = -gap;
        for (var start = 0; window > 0 && start + window <= clip.samples; start += window)
        {
            var energy = 0f;
            var crossings = 0;
            var previous = 0f;
            for (var i = start; i < start + window; i++)
            {
                var sample = 0f;
                for (var c = 0; c < clip.channels; c++)
                {
                    sample += data[i * clip.channels + c] / clip.channels;
                }
                energy += sample * sample / window;
                if (i > start && (sample >= 0) != (previous >= 0))
                {
                    crossings++;
                }
                previous = sample;
            }
            var time = (float)start / clip.frequency;
            if (energy > MinEnergy && energy > average * rise && time - last >= gap)
            {
                _notes.Add(new GuitarGameplay.Note { String = crossings % 4, Time = time });
                last = time;
            }
            average = average * 0.9f + energy * 0.1f;
        }
    }
}

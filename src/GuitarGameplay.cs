using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notes in flight on the four strings. A string press is judged by its distance in time from
/// the nearest note on that string, and a note that passes the hit line unpressed is a miss. It
/// keeps the score, multiplier, streak and combo, and reports them to the model.
/// </summary>
public class GuitarGameplay : MonoBehaviour
{
    public class Note
    {
        public int String;
        // The song time, in seconds, at which the note reaches the hit line.
        public float Time;
    }

    // Seconds from a note's spawn to the hit line: the heard track starts this much later.
    public float TravelTime = 2;
    // The widest distance in seconds from a note for each rating; a press farther off hits nothing.
    public float PerfectWindow = 0.05f;
    public float GreatWindow = 0.1f;
    public float GoodWindow = 0.15f;
    public float BadWindow = 0.2f;

    public SongData[] Playlist = new SongData[0];

    [HideInInspector]
    public readonly List<Note> Notes = new List<Note>();

    private Root _root;
    private bool _playing;
    private bool _paused;
    private float _score;
    private int _hit;
    private int _missed;
    private int _streak;
    private int _maxStreak;
    private int _combo;
    private int _maxCombo;

    public bool IsPlaying
    {
        get { return _playing; }
    }

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    public void StartPlaying(AudioClip clip)
    {
        Notes.Clear();
        _score = 0;
        _hit = _missed = _streak = _maxStreak = _combo = _maxCombo = 0;
        _paused = false;
        _playing = true;
        _root.Model.Song.Play(clip, TravelTime);
    }

    public void AddNote(Note note)
    {
        Notes.Add(note);
    }

    public void Pause()
    {
        _paused = true;
        _root.Model.Song.Pause();
    }

    public void Resume()
    {
        _paused = false;
        _root.Model.Song.Resume();
    }

    /// <summary>Ends the song where it is: no note, sound or finish follows.</summary>
    public void StopPlaying()
    {
        _playing = false;
        Notes.Clear();
        _root.Model.Song.Stop();
    }

    public int GetNumNotesHit()
    {
        return _hit;
    }

    public float GetNumNotesMissed()
    {
        return _missed;
    }

    public int GetMaximumStreak()
    {
        return _maxStreak;
    }

    public int GetMaxCombo()
    {
        return _maxCombo;
    }

    /// <summary>A press of string 0 to 3.</summary>
    public void Press(int stringIndex)
    {
        if (!_playing || _paused)
        {
            return;
        }
        var now = _root.Model.Song.SongTime;
        Note nearest = null;
        foreach (var note in Notes)
        {
            if (note.String == stringIndex && (nearest == null || Mathf.Abs(note.Time - now) < Mathf.Abs(nearest.Time - now)))
            {
                nearest = note;
            }
        }
        if (nearest == null)
        {
            return;
        }
        var distance = Mathf.Abs(nearest.Time - now);
        if (distance > BadWindow)
        {
            return;
        }
        Notes.Remove(nearest);
        string rating;
        int points;
        if (distance <= PerfectWindow)
        {
            rating = "perfect"; points = 100;
        }
        else if (distance <= GreatWindow)
        {
            rating = "great"; points = 70;
        }
        else if (distance <= GoodWindow)
        {
            rating = "good"; points = 40;
        }
        else
        {
            rating = "bad"; points = 10;
        }
        _hit++;
        _combo++;
        // A bad hit keeps the combo but breaks the streak, which the multiplier grows with: one
        // more for every ten in a row, up to four.
        _streak = rating == "bad" ? 0 : _streak + 1;
        if (_streak > _maxStreak) _maxStreak = _streak;
        if (_combo > _maxCombo) _maxCombo = _combo;
        var multiplier = 1 + Mathf.Min(_streak / 10, 3);
        _score += points * multiplier;
        _root.Model.IngameUpdateScore(_score, rating);
        _root.Model.IngameUpdateX(multiplier);
        _root.Ingame.Combo = _combo;
        _root.Model.ShowEffectCombo();
    }

    void Update()
    {
        if (!_playing || _paused)
        {
            return;
        }
        var now = _root.Model.Song.SongTime;
        foreach (var note in Notes.ToArray())
        {
            if (note.Time < now - BadWindow)
            {
                Notes.Remove(note);
                Miss();
            }
        }
        if (Notes.Count == 0 && _root.Model.MediaPlayer.IsEnded)
        {
            StopPlaying();
            _root.Model.IngameFinshSong();
        }
    }

    private void Miss()
    {
        _missed++;
        _streak = 0;
        if (_combo > 0)
        {
            _combo = 0;
            _root.Ingame.Combo = 0;
            _root.Model.HideEffectCombo();
        }
        _root.Model.IngameUpdateX(1);
        _root.Model.ShowEffectText("miss");
        _root.Model.Vibration();
    }
}

/// <summary>
/// A playlist entry: a song's name and its background track.
/// </summary>
public class SongData
{
    public string Name;
    public AudioClip BackgroundTrack;
}

using UnityEngine;

/// <summary>
/// The song's length: shows the progress on the game screen while a song plays, and tells when
/// the song time has reached the length.
/// </summary>
public class MediaPlayer : MonoBehaviour
{
    // The song's length in seconds; -1 takes the length of the clip that plays.
    [HideInInspector]
    public float CurrentSongLength = -1;

    private Root _root;

    public float Length
    {
        get { return CurrentSongLength < 0 ? _root.Model.Song.Clip.length : CurrentSongLength; }
    }

    public bool IsEnded
    {
        get { return _root.Model.Song.SongTime >= Length; }
    }

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    void Update()
    {
        if (_root.Model.Guitar.IsPlaying)
        {
            _root.Ingame.MaxLength = Length;
            _root.Ingame.Length = Mathf.Clamp(_root.Model.Song.SongTime, 0, Length);
        }
    }
}

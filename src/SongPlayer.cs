using UnityEngine;

/// <summary>
/// Plays the heard track on the model's AudioGame and keeps the song time: negative during the
/// lead-in before the track starts, held while paused.
/// </summary>
public class SongPlayer : MonoBehaviour
{
    private Root _root;
    private bool _playing;
    private bool _paused;
    private float _songTime;

    public float SongTime
    {
        get { return _songTime; }
    }

    public AudioClip Clip
    {
        get { return _root.Model.AudioGame.clip; }
    }

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    /// <summary>Starts the clip lead seconds from now.</summary>
    public void Play(AudioClip clip, float lead)
    {
        _root.Model.AudioGame.Stop();
        _root.Model.AudioGame.clip = clip;
        _songTime = -lead;
        _paused = false;
        _playing = true;
    }

    public void Pause()
    {
        _paused = true;
        _root.Model.AudioGame.Pause();
    }

    public void Resume()
    {
        _paused = false;
        _root.Model.AudioGame.UnPause();
    }

    public void Stop()
    {
        _playing = false;
        _root.Model.AudioGame.Stop();
    }

    void Update()
    {
        if (!_playing || _paused)
        {
            return;
        }
        var before = _songTime;
        _songTime += Time.deltaTime;
        if (before < 0 && _songTime >= 0)
        {
            _root.Model.AudioGame.Play();
            _root.Model.AudioGame.time = _songTime;
        }
    }
}

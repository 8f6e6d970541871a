using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lists the .wav files in the data folder into the menu as the local songs, and holds the song
/// now playing.
/// </summary>
public class LocalSong : MonoBehaviour
{
    [HideInInspector]
    public XmlSongData LocalSongData;

    private Root _root;

    void Awake()
    {
        _root = GameObject.Find("ViewModel").GetComponent<ViewModel>().Root;
    }

    private IEnumerator Start()
    {
        var files = Directory.GetFiles(Application.persistentDataPath, "*.wav")
            .OrderBy(f => f, System.StringComparer.Ordinal).ToArray();
        foreach (var file in files)
        {
            var www = new WWW("file://" + file);
            yield return www;
            _root.Menu.AddLocalSong(new XmlSongData
            {
                Name = Path.GetFileNameWithoutExtension(file),
                Band = string.Empty,
                Url = file,
                // A file that cannot be read stays listed, with no length.
                Length = www.error == null ? www.GetAudioClip(false, false).length : 0
            });
        }
        _root.Menu.TotalSong = files.Length;
        // Ten songs to a page, as the LocalSong list holds.
        _root.Menu.TotalPage = (files.Length + 9) / 10;
        _root.Menu.HasLocalSong = files.Length > 0;
        _root.Menu.NextVisible = _root.Menu.TotalPage > 1;
        _root.Menu.BackVisible = false;
        // The rock scores are matched by index, so they load once every song is in the table.
        _root.Menu.LoadRockScore();
        _root.Menu.GetTotalScore();
    }
}

// Stand-in for the NGUI widgets that the game calls: UITable, UIPlaySound, and the infinite list
// add-on (InfiniteListPopulator).
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class UITable : MonoBehaviour
{
    /// <summary>Lays the children out in a column, 100 units apart, from the table's position down.</summary>
    public void Reposition()
    {
        var y = transform.position.y;
        foreach (var child in transform.Children)
        {
            child.position = new Vector3(transform.position.x, y, 0);
            y -= 100;
        }
    }
}

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1;
}

public class InfiniteListPopulator : MonoBehaviour
{
    /// <summary>The list's rows, one for each song given to Init.</summary>
    public readonly List<SongItem> Rows = new List<SongItem>();

    public void Init(Collection<SongItem> songs)
    {
        Rows.Clear();
        for (var i = 0; i < songs.Count; i++)
        {
            Rows.Add(songs.GetItem(i));
        }
    }
}

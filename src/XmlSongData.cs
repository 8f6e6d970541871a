/// <summary>
/// One song's record: its names, where its file is and its length in seconds.
/// </summary>
public class XmlSongData
{
    public string Name;
    public string Band;
    public string Url;
    public float Length;
}

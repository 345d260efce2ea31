namespace ZalvaFen.Scene
{
    /// <summary>
    /// Index of the comic to show before the scene after the comic.
    /// </summary>
    public enum ComicList
    {
    }
}

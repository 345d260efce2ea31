namespace ZalvaFen.Scene
{
    /// <summary>
    /// Index of the action zone whose load point places the character in the next scene.
    /// </summary>
    public enum ScenePos
    {
    }
}

namespace ZalvaFen.Scene
{
    /// <summary>
    /// Clothes of the main character; each name is the skin name of the character's skeleton.
    /// </summary>
    public enum CharacterClothes
    {
        BlueCloth
    }
}

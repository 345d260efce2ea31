/*
 * One season entry as parsed from the season JSON; AssetLoader reads Asset, Version, Title, Music
 * and Price to fetch and cache bundles.
 */
using System;

namespace ZalvaFen.Managers
{
    [Serializable]
    public class DataItems
    {
        public int ID;
        public string Title;
        public string Icon;
        public int Play;
        public int CountLike;
        public string Asset;
        public string Music;
        public int Price;
        public int Version;
        public bool ForceUpdate;
    }
}

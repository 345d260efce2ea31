/*
 * Serializable holder for a single timeline PlayableDirector reference.
 */
using UnityEngine.Playables;

namespace ZalvaFen.MissionAndItems
{
    [System.Serializable]
    public class DialogueList
    {
        public PlayableDirector playableDirector;
    }
}

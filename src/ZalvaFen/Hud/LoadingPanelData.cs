/*
 * A shared asset that carries a callback taking a visibility flag and a scene index.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Hud
{
    [CreateAssetMenu(fileName = "LoadingPanelData", menuName = "Data/HUD/LoadingPanelData")]
    public class LoadingPanelData : ScriptableObject
    {
        public UnityAction<bool, int> setLoadingPage;
    }
}

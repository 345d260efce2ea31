/*
 * Holds the popup data for the current moment. PopupHandler writes it and OptionMenuPopup reads
 * it. Instance lazily loads the asset from Resources and falls back to an empty in-memory
 * instance, so the getter returns an object even when the asset is absent.
 */
using UnityEngine;

namespace ZalvaFen.Hud
{
    [CreateAssetMenu(fileName = "OptionPopupManager", menuName = "Data/HUD/OptionPopupManager")]
    public class OptionPopupManager : ScriptableObject
    {
        static OptionPopupManager instance;
        public OptionPopupData optionPopupData;

        private const string PopupManagerPath = "HUD/OptionPopupManager";

        public static OptionPopupManager Instance
        {
            get
            {
                // Unity's overloaded boolean test treats a destroyed object as null, so a
                // destroyed cached instance is loaded again.
                if (!instance)
                {
                    instance = Resources.Load<OptionPopupManager>(PopupManagerPath);
                }
                if (!instance)
                {
                    instance = CreateInstance<OptionPopupManager>();
                }
                return instance;
            }
        }
    }
}

/*
 * Selects one clothing group. It lights its button and asks the level manager to show that group's
 * shelf. Then it applies the group's skin to the skeleton and reapplies the colour material last
 * chosen on that group's shelf. Finally it saves both choices to player prefs.
 */
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using Spine.Unity;
using UnityEngine;

namespace Season1.MiniGames.Dresser.Script
{
    public class DresserGroupButton : MonoBehaviour
    {
        public GameObject lightObject;
        [SerializeField] private int index;
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [SerializeField] private CharacterClothes characterClothes;
        private DresserContentData dresserContentData;
        private const string ContentPath = "Dresser/DresserContentData";
        [SerializeField] private AudioData clothesAudioData;
        private void Start()
        {
            // Loaded in Start, so SelectItem must not run before this component has started.
            dresserContentData = Resources.Load<DresserContentData>(ContentPath);
        }
        public void SelectItem()
        {
            lightObject.SetActive(true);
            DresserLevelManager.instance.ButtonSelectGroup(index);
            SoundManagerData.Instance.PlayFx(clothesAudioData, 0);
            // The enum name is used as the Spine skin name; initialSkinName is set too, so the
            // skin survives a re-initialisation of the skeleton.
            skeletonAnimation.initialSkinName = characterClothes.ToString();
            skeletonAnimation.Skeleton.SetSkin(characterClothes.ToString());
            // Resets the slots so attachments from the previous skin do not linger after the
            // switch.
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
            skeletonAnimation.CustomMaterialOverride.Clear();
            skeletonAnimation.CustomMaterialOverride.Add(dresserContentData.currentMaterial, dresserContentData.materials[dresserContentData.currentShelfIndex[index]]);
            PlayerPrefsManager.SetCloth(characterClothes);
            PlayerPrefsManager.SetClothesMaterial(dresserContentData.currentShelfIndex[index]);
        }
    }
}

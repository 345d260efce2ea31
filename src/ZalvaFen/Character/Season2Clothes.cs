/*
 * Dresses the character's Spine skeleton in the skin and material saved in player preferences.
 * Start loads the dresser asset, stores the renderer's shared material in it, then applies the
 * saved skin and the material swap.
 */
using ZalvaFen.Managers;
using Season1.MiniGames.Dresser.Script;
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2Clothes : MonoBehaviour
    {
        [SerializeField] 
        private string dresserPath = "Dresser/S2DresserContentData";
        
        
        [SerializeField]
        private Spine.Unity.SkeletonAnimation skeletonAnimation;

        
        private DresserContentData dresserContentData;

        private void Start() 
        {
            dresserContentData =
                Resources.Load<DresserContentData>(dresserPath);
            
            // The loaded asset is shared with anything else that loads it from Resources, so other
            // readers will see this material as currentMaterial.
            dresserContentData.currentMaterial = 
                skeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial;
            
            ClothesFirstLoad();
        }

        private void ClothesFirstLoad()
        {
            skeletonAnimation.initialSkinName = PlayerPrefsManager.GetClothes().ToString();
            skeletonAnimation.Skeleton.SetSkin(PlayerPrefsManager.GetClothes().ToString());
            // Resets slots to the new skin's setup pose, so attachments from the previous skin are
            // replaced.
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
            // Cleared first so only one override, from the current material to the saved one, is
            // active.
            skeletonAnimation.CustomMaterialOverride.Clear();
            // The saved material index must lie within the materials array.
            skeletonAnimation.CustomMaterialOverride.Add(dresserContentData.currentMaterial,dresserContentData.
                materials[PlayerPrefsManager.GetClothesMaterial()]);
        }
        
    }
}

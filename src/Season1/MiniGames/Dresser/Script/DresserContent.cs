/*
 * Shows one shelf of colour choices for the character's clothes and marks the selected button.
 * Picking a button swaps the material override on the skeleton and stores the choice in the shared
 * dresser data and in player prefs. It also plays a sound and a random reaction animation. The
 * index field picks which entry of currentShelfIndex this shelf reads and writes, so several
 * shelves can share one data asset.
 */
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Missions;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Season1.MiniGames.Dresser.Script
{
    public class DresserContent : MonoBehaviour
    {
        [SerializeField] private Button[] content;
        /// <summary>
        /// Pool for the random reaction; "idle" is in it, so a pick may show no visible reaction.
        /// </summary>
        private readonly string[] animations = {"idle", "happy", "happy_success", "idle_thinking"};
        [Space(16)]
        [SerializeField] private DresserSelectButton[] dresserSelectButtons;
        private DresserContentData dresserContentData;
        private const string ContentPath = "Dresser/DresserContentData";
        [Space(16)]
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [SerializeField] private int index;
        [SerializeField] private AudioData clothesSelectAudioData;
        private void OnEnable()
        {
            // Reloaded on every enable, so the highlight below always reflects the last stored
            // choice for this shelf.
            dresserContentData =  Resources.Load<DresserContentData>(ContentPath);
            for (var j = dresserSelectButtons.Length - 1; j >= 0; j--)
            {
                dresserSelectButtons[j].selectOn.SetActive(false);
            }
            dresserSelectButtons[dresserContentData.currentShelfIndex[index]].selectOn.SetActive(true);
        }
        public void ChangeButtonIcon(DresserSelectButton dresserSelectButton)
        {
            for (var i = dresserSelectButtons.Length-1; i >= 0; i--)
            {
                dresserSelectButtons[i].selectOn.SetActive(false);
            }
            dresserContentData.currentShelfIndex[index] = dresserSelectButton.buttonIndex;
            skeletonAnimation.CustomMaterialOverride.Clear();
            skeletonAnimation.CustomMaterialOverride.Remove(dresserContentData.currentMaterial);
            // Replaces currentMaterial with the material at the button's index, so materials must
            // cover every buttonIndex.
            skeletonAnimation.CustomMaterialOverride.Add(dresserContentData.currentMaterial, dresserContentData.materials[dresserSelectButton.buttonIndex]);
            dresserSelectButtons[dresserSelectButton.buttonIndex].selectOn.SetActive(true);
            DresserLevelManager.instance.activeContentIndex = dresserSelectButton.buttonIndex;
            PlayerPrefsManager.SetClothesMaterial(dresserSelectButton.buttonIndex);
            SoundManagerData.Instance.PlayFx(clothesSelectAudioData, 0);
            ChangeRandomlyAnimation();
        }
        private void ChangeRandomlyAnimation()
        {
            skeletonAnimation.AnimationName = animations[Random.Range(0, animations.Length)];
            // Removing the handler before adding it keeps exactly one BackToIdle subscription,
            // however many times buttons are pressed.
            skeletonAnimation.state.Complete -= BackToIdle;
            skeletonAnimation.state.Complete += BackToIdle;
        }
        private void BackToIdle(TrackEntry trackEntry)
        {
            // Runs each time an animation completes while subscribed, so every finished reaction
            // falls back to idle.
            skeletonAnimation.AnimationName = "idle";
        }
    }
}

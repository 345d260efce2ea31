/*
 * Plays the voice and effect sounds of the hidden-object round and reveals the item bar. In story
 * mode, a power-on from the switch plays the start sound, waits for it, then allows play and shows
 * the bar. Menu mode skips this, and HiddenObjectItemHandler calls PlayItemAnimation directly.
 * Each find gets the next search line in turn.
 */
using System.Collections;
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class HiddenObjectSoundHandler : MonoBehaviour
    {
        [SerializeField] private AudioData startAudioDatas;
        [SerializeField] private AudioData itemBarAudioData;
        [SerializeField] private AudioData[] searchAudioDatas;
        private static readonly int Show = Animator.StringToHash("Show");
        private int index;
        [SerializeField] private AudioData lastAudioDatas;
        [SerializeField] private SwitchButton switchButton;
        [SerializeField] private Animator itemBarAnimator;

        private void Start()
        {
            switchButton.switchStatus += PlayStartGame;
        }

        /// <summary>
        /// Does nothing on power-off or in menu mode.
        /// </summary>
        private void PlayStartGame(bool status)
        {
            if (status)
            {
                if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
                {
                    SoundManagerData.Instance.PlayFx(startAudioDatas);
                    StartCoroutine(ShowItemBar());
                }
            }
        }

        private IEnumerator ShowItemBar()
        {
            // Waits for the length GetFxTime reports, so play is allowed only after the start
            // sound.
            yield return Yielding.Get(SoundManagerData.Instance.GetFxTime());
            HiddenObjectItemHandler.instance.CanPlayGame = true;
            PlayItemAnimation();
            SoundManagerData.Instance.PlayFx(itemBarAudioData);
        }


        /// <summary>
        /// Also reports the MiniGame status.
        /// </summary>
        public void PlayItemAnimation()
        {
            itemBarAnimator.SetTrigger(Show);
            GameStatusData.Instance.responseGameStatus(GameStatus.MiniGame);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
        }

        /// <summary>
        /// Cycles through the search clips: with three clips, successive finds play 0, 1, 2, 0 and
        /// so on. With an empty array nothing plays and index is reset to 0 on every call.
        /// </summary>
        public void PlaySearchingSound()
        {
            if (index < searchAudioDatas.Length)
                SoundManagerData.Instance.PlayCharacterBg(searchAudioDatas[index]);
            if (++index >= searchAudioDatas.Length)
                index = 0;
        }

        public void PlayLastSound()
        {
            SoundManagerData.Instance.PlayFx(lastAudioDatas);
        }
    }
}

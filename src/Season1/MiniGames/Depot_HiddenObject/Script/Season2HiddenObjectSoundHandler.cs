using System.Collections;
using Assets.Season2.MiniGames.ForgingDepot.Script;
using ZalvaFen;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class Season2HiddenObjectSoundHandler : MonoBehaviour
    {
        //When the game is started this audio plays
        [SerializeField] private AudioData startAudioDatas;
        //Items bar audio data plays when the item bar enters to the screen
        [SerializeField] private AudioData itemBarAudioData;
        //At the time the item clicked this sound audio data occurs.
        [SerializeField] private AudioData[] searchAudioDatas;
        //Index to select audio data from array
        private int index;
        //This audio data plays when the player find the last item
        [SerializeField] private AudioData lastAudioDatas;
        //Enter Motion of properties bar
        [SerializeField] private Animator itemBarAnimator;

        private static readonly int Show = Animator.StringToHash("Show");

        private void Start()
        {
            PlayStartGame();
        }

        //Controls for audio which occurs at the beginning of the game
        private void PlayStartGame()
        {
            //If it comes from the mini-game menu
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
                return;
            //at very beginning of the game start audio plays
            SoundManagerData.Instance.PlayFx(startAudioDatas);
            //Coroutine is responsible for making item list bar appear to the screen
            StartCoroutine(ShowItemBar());
        }

        //Wait until start audio has finished
        private IEnumerator ShowItemBar()
        {
            //Wait for audio.
            yield return Yielding.Get(SoundManagerData.Instance.GetFxTime());
            //Can play game becomes true so touch positions can be handled correctly.
            Season2HiddenObjectItemHandler.Instance.CanPlayGame = true;
            //At the end of the start audio below code plays.
            PlayItemAnimation();
            //Plays itembar audio
            SoundManagerData.Instance.PlayFx(itemBarAudioData);
        }

        //Plays only once when it enters the screen
        public void PlayItemAnimation()
        {
            //Animator uses trigger to play animation
            itemBarAnimator.SetTrigger(Show);
            //Game status change mods
            GameStatusData.Instance.responseGameStatus(GameStatus.MiniGame, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.MiniGame;
        }

        //If player clicked the item, after the click sound occurs
        public void PlaySearchingSound()
        {
            //This control required because we continue with the same index
            if (index < searchAudioDatas.Length)
            {
                SoundManagerData.Instance.PlayCharacterBg(searchAudioDatas[index]);
            }
            //increase index to select the next audioData from the array
            if (++index >= searchAudioDatas.Length)
            {
                //if audioData index is finished, restart from zero index
                index = 0;
            }
        }

        //When the player finds the last item, this audio data plays.
        public void PlayLastSound()
        {
            SoundManagerData.Instance.PlayFx(lastAudioDatas);
        }
    }
}

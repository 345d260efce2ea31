/*
 * Runs the settings menu: sound on and off, external links, an info board and closing back to the
 * main menu. Start applies the saved sound status through SoundManagerData and chooses which of
 * each paired image shows. After that, every change goes through SoundOn or SoundOff. These write
 * the status to PlayerPrefsManager first, then mute or unmute, play the matching animator state
 * and flip the same four images. The toggle and the two direct buttons all test the saved status
 * before acting.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
   public class SettingMenu : MonoBehaviour
   {
      [SerializeField] private Button soundOnButton;
      [SerializeField] private Image soundOnImage;
      [SerializeField] private Button soundOffButton;
      [SerializeField] private Image soundOffImage;
      [SerializeField] private Button soundButton;
      [SerializeField] private Button telegramButton;
      [SerializeField] private Button instagramButton;
      [SerializeField] private Button infoButton;
      [SerializeField] private Button webSiteButton;
      [SerializeField] private Button closeInfoButton;
      [SerializeField] private GameObject infoBoard;
      [SerializeField] private Button closeMenu;
      [SerializeField] private Animator settingAnimator;
      [SerializeField] private Animator soundAnimator;
      [SerializeField] private AudioData buttonFx;
      
      private ChangeSceneData changeSceneData;
      private const string SceneDataPath = "Scene/ChangeSceneData";
      
      private static readonly int PopDown = Animator.StringToHash("PopDown");
      private static readonly int On = Animator.StringToHash("SoundOn");
      private static readonly int Off = Animator.StringToHash("SoundOff");

      void Awake()
      {
         changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);  
      }

      private void Start()
      {
         SetListenerForButtons();
         
         // Only IntStatus.ON counts as on; any other saved value starts muted.
         if (PlayerPrefsManager.GetSoundStatus() == IntStatus.ON)
         {
            SoundManagerData.Instance.UnMute();
            soundOnImage.enabled = true;
            soundOffButton.image.enabled = true;
            soundOnButton.image.enabled = false;
            soundOffImage.enabled = false;
         }
         else
         {
            SoundManagerData.Instance.Mute();
            soundOnImage.enabled = false;
            soundOffButton.image.enabled = false;
            soundOnButton.image.enabled = true;
            soundOffImage.enabled = true;
         }
      }

      /// <summary>
      /// Called once from Start; a second call would attach every listener again and double each
      /// action.
      /// </summary>
      void SetListenerForButtons()
      {
         soundOnButton.onClick.AddListener(SetSoundVolumeOn);
         soundOffButton.onClick.AddListener(SetSoundVolumeOff);
         soundButton.onClick.AddListener(ChangeVolume);
         telegramButton.onClick.AddListener(GoTelegram);
         instagramButton.onClick.AddListener(GoInstagram);
         infoButton.onClick.AddListener(DeveloperInfo);
         closeMenu.onClick.AddListener(CloseMenu);
         webSiteButton.onClick.AddListener(GoToSite);
         closeInfoButton.onClick.AddListener(CloseInfoBoard);
      }
      
      /// <summary>
      /// The combined button toggles: OFF turns sound on, and any other status turns it off.
      /// </summary>
      void ChangeVolume()
      {
         if (PlayerPrefsManager.GetSoundStatus() == IntStatus.OFF)
         {
            SoundOn();
         }
         else
         {
            SoundOff();
         }
      }
      
      void SetSoundVolumeOn()
      {
         // Ignored unless sound is currently off, so pressing on while already on does not replay
         // the effect or the animation.
         if (PlayerPrefsManager.GetSoundStatus() != IntStatus.OFF) return;

         SoundOn();
      }

      void SetSoundVolumeOff()
      {
         // Ignored unless the saved status is exactly ON.
         if (PlayerPrefsManager.GetSoundStatus() != IntStatus.ON) return;
         
         SoundOff();
      }

      void SoundOff()
      {
         PlayerPrefsManager.SetSoundStatus(IntStatus.OFF);
         
         SoundManagerData.Instance.Mute();
         soundAnimator.Play(Off);
         
         // soundOnImage pairs with soundOffButton's image, and soundOnButton's image pairs with
         // soundOffImage; each state enables exactly one image of each pair.
         soundOnImage.enabled = false;
         soundOffButton.image.enabled = false;
         soundOnButton.image.enabled = true;
         soundOffImage.enabled = true;
      }
      
      void SoundOn()
      {
         PlayerPrefsManager.SetSoundStatus(IntStatus.ON);
         
         SoundManagerData.Instance.PlayFx(buttonFx);
         SoundManagerData.Instance.UnMute();
         soundAnimator.Play(On);
         
         soundOnImage.enabled = true;
         soundOffButton.image.enabled = true;
         soundOnButton.image.enabled = false;
         soundOffImage.enabled = false;
      }

      void CloseMenu()
      {
         SoundManagerData.Instance.PlayFx(buttonFx);
         // Records the last menu state on the scene data, then triggers PopDown and asks the
         // animation behaviour for the main menu status.
         changeSceneData.lastMenuStatus(true);
         settingAnimator.SetTrigger(PopDown);
         settingAnimator.GetComponent<Animator>().GetBehaviour<ButtonAnimationControl>()
             .GetAnimationStatus(true, GameStatus.MainMenu);
      }

      /// <summary>
      /// Each link button plays the click effect and then opens its page through
      /// Application.OpenURL.
      /// </summary>
      void GoTelegram()
      {
         SoundManagerData.Instance.PlayFx(buttonFx);
         Application.OpenURL("https://t.me/Example_Channel");
      }

      void GoInstagram()
      { 
         SoundManagerData.Instance.PlayFx(buttonFx);
         Application.OpenURL("https://www.Instagram.com/example_page");
      }

      void DeveloperInfo()
      {
         SoundManagerData.Instance.PlayFx(buttonFx);
         infoBoard.SetActive(true);
      }

      void CloseInfoBoard()
      {
         // Closing the info board plays no click effect, unlike the other buttons.
         infoBoard.SetActive(false);
      }

      void GoToSite()
      {
         SoundManagerData.Instance.PlayFx(buttonFx);
        Application.OpenURL("http://www.gamedev.example/");
      }
   }
}

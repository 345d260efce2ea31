/*
 * Drives the main menu's tap-to-start screen and sends player details to the server once. The
 * first tap triggers the button animation and hides the tap button for good. On the first Update
 * it checks the stored registration flags and may ask gameCenterController to send details.
 */
using ZalvaFen.Managers;
using ZalsaZa.Network.Script.Authentication;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class MainMenu : MonoBehaviour
    {
        [SerializeField] private Button touchScreen;
        [SerializeField] private Animator buttonsIntroAnimator;
        private bool firstIntroDone;
        [SerializeField] private GameCenterController gameCenterController;
        private bool informationSent;

        private int payedCount;

        private static readonly int  ShowButtons= Animator.StringToHash("ShowButtons");
        private static readonly int FirstIntro = Animator.StringToHash("FirstIntro");

        private void Start()
        {
            touchScreen.onClick.AddListener(Touch);
            // The FirstIntro animator flag is set only when the stored game status is FirstIntro
            // at Start.
            if (GameStatusData.Instance.StatusOfGame == GameStatus.FirstIntro)
            {
                buttonsIntroAnimator.SetBool(FirstIntro,true);
            }
        }
        

        private void Touch()
        {
            // The flag makes the intro run once, even if Touch is called again.
            if(firstIntroDone)
            { return;}

            buttonsIntroAnimator.SetTrigger(ShowButtons);
            touchScreen.gameObject.SetActive(false);
            firstIntroDone = true;
        }

        private void Update()
        {
            // Later frames return here, so SendInformationToServer runs only on the first frame.
            if (informationSent)
            { return;}
            
            SendInformationToServer();
            informationSent = true;
        }

        private void SendInformationToServer()
        {
            if (gameCenterController.isActiveAndEnabled)
            {
                // Details are sent only when the player is registered and the server is not yet
                // marked as holding their information.
                if (PlayerPrefsManager.GetRegisterStatus()&&!PlayerPrefsManager.GetInformationOnServer())
                {
                     gameCenterController.SetDetail();

                }
            }
            // Reads the stored payment count, or 0 when the key is absent.
            payedCount = PlayerPrefs.GetInt("totalPaymentCount",0);

        }
    }
    
}

/*
 * Shows and edits the player's age with plus and minus buttons, and shares changes through the
 * userAge delegate on the user-information asset. Before the first information is saved, it
 * displays whatever age that delegate carries. Afterwards it shows the age stored in prefs.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class UserAgeHandler : MonoBehaviour
    {
        private UserInformationEvent informationEvent;
        private const string InfoPath = "UserInfo/UserInformationData";

        [SerializeField] private Text userAgeText;
        [SerializeField] private Button plusButton;
        [SerializeField] private Button minusButton;

        [SerializeField] private AudioData buttonFx;

        private int currentAge;

        private void Start()
        {
            informationEvent = Resources.Load<UserInformationEvent>(InfoPath);


            if (!PlayerPrefsManager.GetFirstInformationStatus())
            {
                informationEvent.userAge += ShowAge;
            }
            else
            {
                currentAge = PlayerPrefsManager.GetAge();
                ShowAge(currentAge);
            }

            plusButton.onClick.AddListener(IncreaseAge);
            minusButton.onClick.AddListener(DecreaseAge);
        }

        private void OnDestroy()
        {
            if (informationEvent) informationEvent.userAge -= ShowAge;
        }

        private void ShowAge(int age)
        {
            currentAge = age;
            // Ages above 15 show as "+15" and ages below 5 as "-5"; for example, 20 shows "+15"
            // and 3 shows "-5".
            if (currentAge > 15)
            {
                userAgeText.text = "+15";
            }
            else if (currentAge < 5)
            {
                userAgeText.text = "-5";
            }
            else
            {
                userAgeText.text = age.ToString();
            }
        }

        private void IncreaseAge()
        {
            currentAge += 1;

            // The range is 4 to 16, one step past each shown bound. At 15, plus gives 16 and shows
            // "+15"; another plus stays at 16.
            currentAge = Mathf.Clamp(currentAge, 4, 16);
            userAgeText.text = currentAge > 15 ? "+15" : currentAge.ToString();
            // While ShowAge is subscribed, raising the delegate also reaches it, and it writes the
            // same text again.
            informationEvent.userAge(currentAge);
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        private void DecreaseAge()
        {
            currentAge -= 1;
            currentAge = Mathf.Clamp(currentAge, 4, 16);
            userAgeText.text = currentAge < 5 ? "-5" : currentAge.ToString();
            informationEvent.userAge(currentAge);
            SoundManagerData.Instance.PlayFx(buttonFx);
        }
    }
}

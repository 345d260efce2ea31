/*
 * Drives a first-run popup where the user picks an age from a horizontal row of
 * StartupContentButton items, then confirms or exits. The arrow buttons move indexNow and set a
 * new target position. LateUpdate then eases the content toward that target while enlarging and
 * recoloring the matching item, and stops once it arrives. Confirm and exit both push the age of
 * the item whose index matches indexNow through the UserInformationEvent asset, along with other
 * user information. Both also signal ChangeSceneData and start the transition to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.Managers;

namespace ZalvaFen.Hud
{
    public class FirstPopup : MonoBehaviour
    {
        [SerializeField]
        private Transform content;
        public StartupContentButton[] contentButton;
        [SerializeField]
        private int indexNow;
        private int selectedAge;
        private bool move;
        private Vector2 targetX;
        [SerializeField]
        private float halfHeightContent;
        [SerializeField]
        private float halfHeightItem;
        [SerializeField]
        private float distanceX;

        [SerializeField]
        private Button leftButton;
        [SerializeField]
        private Button rightButton;
        [SerializeField]
        private Button confirmButton;
        [SerializeField]
        private Button exitButton;

        [SerializeField]
        private Animator confirmAnimator;
        private static readonly int Back = Animator.StringToHash("Back");

        [SerializeField]
        private float increasedSize = 1.3f;

        [SerializeField]
        private float speed = 5f;
        private readonly Color noneSelectItemColor = new Color(1, 1, 1, 0.5f);

        [SerializeField]
        private AudioData buttonFx;
        private float targetYPos;

        private UserInformationEvent informationEvent;
        private const string InfoPath = "UserInfo/UserInformationData";

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";

        [SerializeField]
        private Text nameText;
        // Start is called before the first frame update
        private void Start()
        {
            // The resources are loaded here, so the handlers that use informationEvent and
            // changeSceneData depend on Start having run.
            informationEvent = Resources.Load<UserInformationEvent>(InfoPath);
            move = true;
            targetX = new Vector2(CalculateX(indexNow), targetYPos);
            leftButton.onClick.AddListener(DecreaseAge);
            rightButton.onClick.AddListener(IncreaseAge);
            confirmButton.onClick.AddListener(ConfirmAge);
            exitButton.onClick.AddListener(Exit);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }

        // Update is called once per frame
        //for the smooth move I use lerp unclamped
        private void LateUpdate()
        { 
            if (!move)
            {
                return;
            }

            // With t = speed * deltaTime the content covers that fraction of the remaining gap
            // each frame, e.g. speed 5 at 60 fps moves about 8%, so it slows as it nears; on a
            // long frame t above 1 overshoots, since the lerp is unclamped.
            content.localPosition = Vector2.LerpUnclamped(content.localPosition, targetX, speed * Time.deltaTime);

            // Scale and sprite updates happen only while move is true, so they stop when the
            // content snaps to its target.
            for (var i = contentButton.Length - 1; i >= 0; i--)
            {
                if (contentButton[i].index == indexNow)
                {
                    contentButton[i].transform.localScale = Vector3.LerpUnclamped(contentButton[i].transform.localScale,
                        new Vector2(increasedSize, increasedSize),
                        speed * Time.deltaTime);
                    contentButton[i].icon.sprite = contentButton[i].onSprite;
                    contentButton[i].icon.color = Color.white;
                }
                else
                {
                    contentButton[i].transform.localScale = Vector3.LerpUnclamped(contentButton[i].transform.localScale,
                        new Vector2(1, 1),
                        speed * Time.deltaTime);
                    contentButton[i].icon.sprite = contentButton[i].offSprite;
                    contentButton[i].icon.color = noneSelectItemColor;
                }

            }
            var localPosition = content.localPosition;
            var gap = new Vector2(localPosition.x, localPosition.y) - targetX;
            // 0.010000001 is a squared distance, so the content snaps once it is within about 0.1
            // units of the target.
            if (gap.sqrMagnitude > 0.010000001f)
            {
                return;
            }

            move = false;
            localPosition = targetX;
            content.localPosition = localPosition;
        }
        /// <summary>
        /// Return the selected x on screen
        /// </summary>
        /// <param name="index"> return the x position </param>
        private float CalculateX(int index)
        {
            // Each step of index shifts x left by distanceX from a fixed offset; e.g. distanceX
            // 200, halfHeightContent 300, halfHeightItem 50 and index 2 give -400 + 350 = -50.
            return distanceX * -index + halfHeightContent + halfHeightItem;
        }
        /// <summary>
        /// increase the user age
        /// </summary>

        private void IncreaseAge()
        {
            // The click sound plays even when the selection is already on the last item and
            // nothing moves.
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            if (indexNow >= contentButton.Length - 1)
            {
                return;
            }

            indexNow++;
            targetX = new Vector2(CalculateX(indexNow), targetYPos);
            move = true;
        }
        /// <summary>
        /// decrease the user age
        /// </summary>
        private void DecreaseAge()
        {
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            if (indexNow < 1)
            {
                return;
            }

            indexNow--;
            targetX = new Vector2(CalculateX(indexNow), targetYPos);
            move = true;
        }
        /// <summary>
        /// confirm the selected button
        /// </summary>
        private void ConfirmAge()
        {
            // Needs at least three characters in the name; shorter input plays the NameField
            // animation state instead of continuing.
            if (nameText.text.Length > 2)
            {
                // Proceeds only when the first-information flag read through PlayerPrefsManager is
                // set, which Exit sets to true.
                if (PlayerPrefsManager.GetFirstInformationStatus())
                {
                    // Every button whose index matches raises userAge, so duplicate indexes raise
                    // it more than once.
                    for (var i = contentButton.Length - 1; i >= 0; i--)
                    {
                        if (contentButton[i].index != indexNow)
                        {
                            continue;
                        }

                        selectedAge = contentButton[i].age;
                        informationEvent.userAge.Invoke(selectedAge);
                    }

                    changeSceneData.lastMenuStatus.Invoke(true);
                    confirmAnimator.SetTrigger(Back);
                    confirmButton.GetComponent<Animator>()
                        .GetBehaviour<ButtonAnimationControl>().GetAnimationStatus(true, GameStatus.MainMenu);
                }
            }
            else
            {
                confirmAnimator.Play("NameField");
            }

            // The sound and sendInformation run on every path, including when the name is too
            // short.
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            informationEvent.sendInformation.Invoke();
        }
        /// <summary>
        /// run when we want to exit without confirm
        /// </summary>
        private void Exit()
        {
            for (var i = contentButton.Length - 1; i >= 0; i--)
            {
                if (contentButton[i].index != indexNow)
                {
                    continue;
                }

                selectedAge = contentButton[i].age;
                informationEvent.userAge.Invoke(selectedAge);
            }

            // A fixed default name replaces user input; it is raised before sendInformation, so it
            // goes out with the age.
            informationEvent.userName.Invoke("کاربر جدید");
            informationEvent.sendInformation.Invoke();
            changeSceneData.lastMenuStatus.Invoke(true);
            confirmAnimator.SetTrigger(Back);
            SoundManagerData.Instance.PlayFx(buttonFx, 0);
            exitButton.GetComponent<Animator>()
                .GetBehaviour<ButtonAnimationControl>().GetAnimationStatus(true, GameStatus.MainMenu);
            // Setting this flag lets later ConfirmAge calls pass their first-information check.
            PlayerPrefsManager.SetFirstInformationStatus(true);
        }
    }
}

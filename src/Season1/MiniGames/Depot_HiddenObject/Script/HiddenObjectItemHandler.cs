/*
 * Runs the hidden-object search. It builds the list of items to find, tests each tap against their
 * colliders, and ends the round through HiddenObjectLevelManager.Win once the list is empty. Play
 * starts in one of two ways: from OnEnable when the scene is entered from the mini-game menu, or
 * when SwitchButton reports power on through switchStatus. Either way FindPrefabs fills
 * hiddenObjectList and spawns one UI entry per item under content. Each find removes the item from
 * the list, points HiddenObjectParticle.TargetPosition at the matching UI entry and restarts the
 * hint timer. The particle later calls ChangeColorOfUiPrefab when it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using ZalvaFen.ActionZone;
using ZalvaFen.GameCamera;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class HiddenObjectItemHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; items, the particle and the sound handler reach this handler through it.
        /// </summary>
        public static HiddenObjectItemHandler instance;
        /// <summary>
        /// Items still to be found. Entries are removed as they are found, so the count is the
        /// number left.
        /// </summary>
        [SerializeField] private List<HiddenObjectItems> hiddenObjectList = new List<HiddenObjectItems>();

        private Camera myCamera;

        [SerializeField] private CameraController cameraController;

        /// <summary>
        /// Converts the mouse position to world space with the main camera; the Vector3 result is
        /// narrowed to x and y for the 2D collider test.
        /// </summary>
        private Vector2 TouchPos => myCamera.ScreenToWorldPoint(Input.mousePosition);

        /// <summary>
        /// itemIndex of the most recently found item. CheckTouchObjects sets it, and
        /// ChangeColorOfUiPrefab reads it later, when the particle arrives.
        /// </summary>
        private int selectedItemIndex;

        [SerializeField] private HiddenObjectItems[] objectsForBaseGame;
        [SerializeField] private HiddenObjectItems[] objectsForMiniGame;

        [SerializeField] private List<HiddenObjectUiItems> uiPrefabs;

        [SerializeField] private Transform content;

        [SerializeField] private HiddenObjectItemsData hiddenObjectItemsData;

        [SerializeField] private HiddenObjectSoundHandler soundHandler;

        /// <summary>
        /// Number of items drawn at random from objectsForMiniGame in menu mode.
        /// </summary>
        private const int MaxItem = 4;

        public bool CanPlayGame { get; set; }

        private Missions missionsSource;

        private const string MissionPath = "Mission/MissionItems";

        [SerializeField] private Missions.MissionName missionToUnlock;

        private HiddenObjectParticle hiddenObjectParticle;

        [SerializeField] private AudioData hintAudioData;

        public HiddenObjectUiItems hiddenObjectUiItems;

        /// <summary>
        /// Kept so a find can stop the pending hint and start a fresh wait.
        /// </summary>
        private Coroutine hintRoutine;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// In menu mode the round is set up here without a switch press: items are drawn, play is
        /// allowed at once and the item bar is shown.
        /// </summary>
        private void OnEnable()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                PlayerPrefsManager.SetCameraPosStatus(true);
                FindPrefabs(true);
                instance.CanPlayGame = true;
                soundHandler.PlayItemAnimation();
            }
        }

        private void Start()
        {
            myCamera = Camera.main;
            hiddenObjectParticle = GetComponent<HiddenObjectParticle>();
            // In story mode FindPrefabs runs only when the switch reports a status; a false status
            // returns at once.
            SwitchButton.instance.switchStatus += FindPrefabs;
            StartCoroutine(OnAwakeTurnOnLight());
        }

        /// <summary>
        /// Yields one frame so the other objects finish their own setup, then switches the light on
        /// itself and hides the switch, since menu mode has no switch step.
        /// </summary>
        private IEnumerator OnAwakeTurnOnLight()
        {
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                yield return null;
                SwitchButton.instance.TurnOnAutomatic();
                SwitchButton.instance.gameObject.SetActive(false);
                GameStatusData.Instance.responseGameStatus(GameStatus.MiniGame, 1);
            }
        }

        /// <summary>
        /// Walks the list from the end, so where colliders overlap, the item later in the list
        /// wins. Returns null when no collider holds the touch point.
        /// </summary>
        private HiddenObjectItems ClickItem()
        {
            for (int i = hiddenObjectList.Count - 1; i > -1; i--)
            {
                if (hiddenObjectList[i].box.OverlapPoint(TouchPos))
                {
                    return hiddenObjectList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The item passed in is not used for the test; the hit is found again from the pointer
        /// position. Nothing happens until CanPlayGame is set.
        /// </summary>
        public void CheckTouchObjects(HiddenObjectItems clicked)
        {
            if (!CanPlayGame)
                return;

            HiddenObjectItems touched = ClickItem();

            if (touched != null)
            {
                selectedItemIndex = touched.GetComponent<HiddenObjectItems>().itemIndex;
                // The item is removed before its fade-out, so a second tap on it during the fade
                // finds nothing.
                hiddenObjectList.Remove(touched);
                touched.Click();
                soundHandler.PlaySearchingSound();
                // Each find restarts the hint wait, so a hint only shows after a full wait with no
                // find.
                if (hintRoutine != null)
                    StopCoroutine(hintRoutine);
                hintRoutine = StartCoroutine(Hint());
            }

            // Checked after every tap, not only after a hit. Win guards itself, so the scene
            // change happens once.
            if (hiddenObjectList.Count == 0)
            {
                HiddenObjectLevelManager.instance.Win();
                soundHandler.PlayLastSound();
            }


            // Runs in the same frame as Click. The moving particle only starts after the item's
            // delay, so TargetPosition is set before it is read.
            for (int i = 0; i < uiPrefabs.Count; i++)
            {
                if (selectedItemIndex == uiPrefabs[i].GetComponent<HiddenObjectUiItems>().itemIndex)
                {
                    hiddenObjectUiItems = uiPrefabs[i].GetComponent<HiddenObjectUiItems>();
                    hiddenObjectParticle.TargetPosition = hiddenObjectUiItems.ItemPositionInWorld;
                }
            }
        }

        /// <summary>
        /// Called when the flying particle reaches its UI target; marks every UI entry whose
        /// itemIndex equals the last found item.
        /// </summary>
        public void ChangeColorOfUiPrefab()
        {
            for (int i = uiPrefabs.Count - 1; i >= 0; i--)
            {
                if (uiPrefabs[i].itemIndex == selectedItemIndex)
                {
                    uiPrefabs[i].ItemSelected();
                }
            }
        }

        /// <summary>
        /// Ignores power-off. For each listed item, every itemInfo entry with the same index and a
        /// non-null prefab spawns one UI entry. For example, items with indices 3 and 7 give two
        /// entries, and an index with no itemInfo gives none.
        /// </summary>
        private void FindPrefabs(bool powerOn)
        {
            if (!powerOn)
                return;
            GetItem();
            cameraController.enabled = true;
            SwitchButton.instance.gameObject.SetActive(false);
            for (int j = 0; j < hiddenObjectList.Count; j++)
            {
                for (int i = 0; i < hiddenObjectItemsData.itemInfo.Length; i++)
                {
                    if (hiddenObjectItemsData.itemInfo[i].index == hiddenObjectList[j].itemIndex)
                    {
                        var objectPrefab = hiddenObjectItemsData.itemInfo[i].prefabs;
                        if (objectPrefab != null)
                        {
                            var prefabToSpawn = Instantiate(objectPrefab, content);
                            uiPrefabs.Add(prefabToSpawn.GetComponent<HiddenObjectUiItems>());
                        }
                    }
                }
            }

            hintRoutine = StartCoroutine(Hint());
        }

        /// <summary>
        /// After the Yielding.Get(45) wait, picks a random remaining item, triggers its Show
        /// animation and plays the hint sound.
        /// </summary>
        private IEnumerator Hint()
        {
            yield return Yielding.Get(45);
            int index = Random.Range(0, hiddenObjectList.Count);
            for (int i = hiddenObjectList.Count - 1; i >= 0; i--)
            {
                if (hiddenObjectList[i])
                {
                    hiddenObjectList[index].ShowItem();
                }
            }

            SoundManagerData.Instance.PlayFx(hintAudioData);
        }

        /// <summary>
        /// Story mode adds every base-game item, last to first. Menu mode runs a partial
        /// Fisher–Yates shuffle: for each of the first MaxItem slots it swaps in a random element
        /// from that slot onward, giving four distinct items. objectsForMiniGame needs at least
        /// four entries.
        /// </summary>
        private void GetItem()
        {
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                for (int i = objectsForBaseGame.Length - 1; i >= 0; i--)
                {
                    hiddenObjectList.Add(objectsForBaseGame[i]);
                }
            }
            else
            {
                for (int i = 0; i < MaxItem; i++)
                {
                    HiddenObjectItems temp = objectsForMiniGame[i];
                    // Example: with six items, at i = 2 randomIndex falls in 2..5, so earlier
                    // picks are never drawn again.
                    int randomIndex = Random.Range(i, objectsForMiniGame.Length);
                    objectsForMiniGame[i] = objectsForMiniGame[randomIndex];
                    objectsForMiniGame[randomIndex] = temp;

                    hiddenObjectList.Add(objectsForMiniGame[i]);
                }
            }
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using Assets.Season2.MiniGames.ForgingDepot.Script;
using ZalvaFen;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class
        Season2HiddenObjectItemHandler : MonoBehaviourSingleton<Season2HiddenObjectItemHandler>
    {
        //Camera
        private Camera myCamera;
        //Touch position
        private Vector2 TouchPos => myCamera.ScreenToWorldPoint(Input.mousePosition);

        //Checking that the hidden objects can be excavated by the player or not
        public bool CanPlayGame{ get; set; }

        //Current Item that will be removed (index)
        private int selectedItemIndex;

        //Hidden items used in the base game and in the mini-game
        [SerializeField] private Season2HiddenObjectItems[] objectsForBaseGame;
        [SerializeField] private Season2HiddenObjectItems[] objectsForMiniGame;

        //Instantiated UI object list
        [SerializeField] private List<Season2HiddenObjectUiItems> uiPrefabs;
        //Parent of Instantiated UI elements
        [SerializeField] private Transform content;
        //ScriptableObject which includes name, index and Ui prefab
        [SerializeField] private HiddenObjectItemsData hiddenObjectItemsData;

        //All Hidden Item currently in the game
        [SerializeField]
        private List<Season2HiddenObjectItems> hiddenObjectList = new List<Season2HiddenObjectItems>();

        //This component plays sounds which are related with this game.
        [SerializeField] private Season2HiddenObjectSoundHandler soundHandler;
        
        //Number of the item on the game (4 is fixed)
        private const int
            MaxItem = 4;
        //Resource path of the missions
        [SerializeField]
        private string missionPath = "Mission/S2MissionItems";
        //Missions S2
        private Season2Missions missionsSource;
        //Mission to unlock, assigned in the Unity
        [SerializeField]
        private Season2Missions.S2MissionName missionToUnlock;
        
        //This component gives particle effects
        private Season2HiddenObjectParticle hiddenObjectParticle;

        //Sound that is heard when each 45 sec have passed
        [SerializeField] private AudioData hintAudioData;

        //UI item of the clicked Hidden item
        public Season2HiddenObjectUiItems hiddenObjectUiItems;

        //Running hint timer
        private Coroutine hintRoutine;

        private void OnEnable()
        {
            missionsSource = Resources.Load<Season2Missions>(missionPath);
            //If the game comes from mini-game menu let the player play at once
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                PlayerPrefsManager.SetCameraPosStatus(true);
                CanPlayGame = true;
                soundHandler.PlayItemAnimation();
            }
        }

        private void Start()
        {
            //Get the main camera
            myCamera = Camera.main;
            //Get particle component
            hiddenObjectParticle = GetComponent<Season2HiddenObjectParticle>();
            //Find and add the item to the list.
            FindPrefabs();
            //Set the game status if the game comes from mini-game menu
            StartCoroutine(OnAwakeTurnOnLight());
        }

        //Open status effect (Background status)
        private IEnumerator OnAwakeTurnOnLight()
        {
            //if the game doesn't come from mini-game menu cancel the operation
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
                yield break;
            //Wait one frame
            yield return null;
            GameStatusData.Instance.responseGameStatus(GameStatus.MiniGame, 1f);
        }

        //Handle click status
        private Season2HiddenObjectItems ClickItem()
        {
            //Loop through gameobject if they are clicked or not
            for (var i = hiddenObjectList.Count - 1; i > -1; i--)
            {
                //Check the clicked gameobject collider is clicked again or not
                if (!hiddenObjectList[i].box.OverlapPoint(TouchPos)) continue;
                //If it is clicked again return the gameobject
                return hiddenObjectList[i];
            }

            //If it is not return null
            return null;
        }

        //Check the object is clicked and if it is remove it from the list and UI representation
        public void CheckTouchObjects(Season2HiddenObjectItems clicked)
        {
            //If the player can't play the game return and don't assign anything
            if (!CanPlayGame)
                return;
            //Check the click action
            var selectedItem = ClickItem();
            //If it is not null
            //I assume that player clicked to a hidden object
            if (selectedItem != null)
            {
                //Take the index of the Item
                //Item index should be assigned in the scriptable object earlier
                selectedItemIndex = selectedItem.GetComponent<Season2HiddenObjectItems>().itemIndex;
                //Remove item from list.
                hiddenObjectList.Remove(selectedItem);
                //Calls click action in the Hidden object item
                selectedItem.Click();
                //Play sound
                soundHandler.PlaySearchingSound();
                //Restart Hint timer
                if (hintRoutine != null)
                    StopCoroutine(hintRoutine);
                hintRoutine = StartCoroutine(Hint());
            }

            //If all Items are gone finish the game
            if (hiddenObjectList.Count == 0)
            {
                S2HiddenObjectLevelManager.Instance.Win();
                //Play last sound
                soundHandler.PlayLastSound();
            }

            //To Get the respond of the animation Item
            //Loop through UI item size
            for (var i = 0; i < uiPrefabs.Count; i++)
            {
                //Check the index of the Ui Item with Selected item index
                if (selectedItemIndex != uiPrefabs[i].GetComponent<Season2HiddenObjectUiItems>().itemIndex) continue;
                hiddenObjectUiItems = uiPrefabs[i].GetComponent<Season2HiddenObjectUiItems>();
                hiddenObjectParticle.TargetPosition = hiddenObjectUiItems.ItemPositionInWorld;
            }
        }

        //When Clicked Ui Item
        public void ChangeColorOfUiPrefab(int index)
        {
            //Loop through Ui Items
            for (var i = uiPrefabs.Count - 1; i >= 0; i--)
                if (uiPrefabs[i].itemIndex == index)
                    //Activates animation page
                    uiPrefabs[i].ItemSelected();
        }

        //Instantiate Ui Item
        private void FindPrefabs()
        {
            GetItem();
            for (var i = 0; i < hiddenObjectList.Count; i++)
            for (var j = 0; j < hiddenObjectItemsData.itemInfo.Length; j++)
            {
                if (hiddenObjectItemsData.itemInfo[j].index != hiddenObjectList[i].itemIndex) continue;
                var prefab = hiddenObjectItemsData.itemInfo[j].prefabs;
                if (prefab == null)
                    continue;
                var newPrefab = Instantiate(prefab, content);
                uiPrefabs.Add(newPrefab.GetComponent<Season2HiddenObjectUiItems>());
            }

            hintRoutine = StartCoroutine(Hint());
        }

        //Show a random remaining item as a hint
        private IEnumerator Hint()
        {
            //Display a gameobject when 45 sec have passed
            yield return Yielding.Get(45);
            var random = Random.Range(0, hiddenObjectList.Count);
            for (var i = hiddenObjectList.Count - 1; i >= 0; i--)
                if (hiddenObjectList[i]) hiddenObjectList[random].ShowItem();
            SoundManagerData.Instance.PlayFx(hintAudioData);
        }

        //Get item that will be in the game
        private void GetItem()
        {
            //If the game doesn't come from mini-game menu
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                for (var i = objectsForBaseGame.Length - 1; i >= 0; i--)
                    hiddenObjectList.Add(objectsForBaseGame[i]);
            }
            else
            {
                for (var i = 0; i < MaxItem; i++)
                {
                    //select item index randomly between 'i' and the array length
                    var item = objectsForMiniGame[i];
                    var selected = Random.Range(i, objectsForMiniGame.Length);
                    objectsForMiniGame[i] = objectsForMiniGame[selected];
                    objectsForMiniGame[selected] = item;
                    hiddenObjectList.Add(objectsForMiniGame[i]);
                }
            }
        }
    }
}

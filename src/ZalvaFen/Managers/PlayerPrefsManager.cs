using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ZalvaFen.MissionAndItems;
using static ZalvaFen.MissionAndItems.Missions;
using static ZalvaFen.MissionAndItems.TutorialItems;
using ZalvaFen.Scene;

namespace ZalvaFen.Managers {
	public static class PlayerPrefsManager {
		const string SoundKey = "soundKey";
		const string DifficultyKey = "difficuty";
		const string SeasonKey = "season";
		// use in SceneManagement to save last unlock scene
		const string LevelIndexKeyForSaving = "levelIndexForSaving";
		//use in SceneManagement to save current scene
		const string CurrentSceneKey = "currentSceneIndex";
		// use in SceneLoader to save scene for loading
		const string NextSceneToLoadKey = "SceneName";
		// use in SceneLoader to save dialog status
		const string DialogStatus = "dialogStatus";
		//use in load page (based on this key, we can differentiate between main characters and friends)
		const string CharacterPositionKey = "PositionKey";
		// use in SceneLoader to save item data 
		const string ItemIndexKey = "item_index";
		// save next comic key
		const string ComicNameKey = "Comic";
		//use in CameraZoom to save cameraZoom state
		const string ZoomStatusKey = "zoomStatus";
		//use in CameraZoom to save who save current start camera size in CameraZoom class
		const string FirstZoomKey = "zoomSize";
		//use in CameraPositionChange to save changeCameraPos state
		const string CameraPosStatusKey = "posState";
		//use in CameraZoom as a target zoom
		const string TargetZoomKey = "targetZoom";
		//if user set delayStatus
		const string DelayStatusForZoomKey = "delayStatusForZoom";
		//time for Delay Camera
		const string DelayTimeForZoomKey = "delayTimeForZoom";
		//if user set changeCameraStatus
		const string DelayStatusForCameraChangeKeyPos = "StatusForCameraChangePos";
		//time that user wait for use changeCameraPosition
		const string DelayTimeForChangeCameraPos = "delayTimeForChangeCameraPos";
		// use in MiniBus to save bus status
		const string BusStatusKey = "busStatus";
		//save tutorial status that user has go it or not go
		const string TutorialStatusKey = "TutorialStatus";
		//save background for home screen
		const string BackgroundImageKey = "backgroudImage";
		//save Age
		const string UserAgeKey = "userAge";
		// save name
		const string UserNameKey = "userName";
		// save first press information page for registering
		const string UserInfoKey = "userInfo";
		const string LevelStatusKey = "levelStatusKey_";
		// use in MiniGameMenu
		const string MiniGameStatusKey = "miniGameStatus_";
		// use in mission Dialog to load minigamePage
		const string LoadMiniGameMenuKey = "loadMiniGameMenu";
		const string NewMiniGameKey = "newMiniGame";
		// use this key to store came selected clothes
		const string CharacterClothesKey = "clothesKey";
		// save material number of selected clothes
		const string ClothesMaterialKey = "clothesMaterial";
		// save soundStatus between scenes
		const string DoorSoundKey = "doorSound";
		//save if user was registered
		const string RegisterKey = "register";
		const string InformationOnServerKey = "informationOnServer";
		// save status that user has donated to the development of the game
		const string DonateStatusKey = "donateStatus";
		const string DonateMessageCountKey = "donateMessageCount";
		
		// save if user level for the first time
		const string FirstIntroKey = "firstIntro";
		// save if user played bus inside for the first time
		const string FirstBusInside = "firstBusInside";
		const string MessageKey = "message";
		const string EndOfSeasonOneNotificationKey = "endOFSeasonOneNotification";
		const string PlayedCountKey = "playedCount";
		const string SeasonEndingKey = "seasonEnd";
		
		const string VideoCacheStatusKey = "videoCashStatus";
		const string DataReceivedStatusKey = "dataReceivedStatus";

		// when user use firstPress after sleep in bagInventory
		const string BagInventoryActivateKey = "bagInventoryActivate";
		const string NextSeasonShowKey = "nextSeasonShow";


		// save sound on off
		public static void SetSoundStatus(int value) {
			PlayerPrefs.SetInt(SoundKey, value);
		}

		public static int GetSoundStatus() {
			return PlayerPrefs.GetInt(SoundKey, IntStatus.ON);
		}
		
		// save last checkpoint status in SceneManagement
		public static void SetCheckpointStatus (ScenesList scene) {  //levelIndex = 1 -> levelIndexForSaving = 1;levelIndex = 2 -> levelIndexForSaving = 2
			PlayerPrefs.SetInt(LevelIndexKeyForSaving + scene, 1); //another word: if levelindex = 2 -> I have done level 1 so I can go level 2 with checkpoint index 2
		}

		public static bool GetCheckpointStatus (ScenesList scene) { // checkpoint index
			return PlayerPrefs.GetInt(LevelIndexKeyForSaving + scene) == 1; // if next level or level that user want to go have checkpoint index or not
		}

		// save scene that has unlocked for play
		public static void SetSceneForUnlockLevel (ScenesList scene, string status) {
			PlayerPrefs.SetString(LevelStatusKey + scene, status);
		}

		public static string GetSceneForUnlockLevel (ScenesList scene) {
			return PlayerPrefs.GetString(LevelStatusKey + scene);
		}
		
		// save played count
		public static void SetScenePlayedCount (ScenesList scene) {
			var playedCount = GetScenePlayedCount(scene);
			PlayerPrefs.SetInt(scene + PlayedCountKey, playedCount + 1);
		}
		
		public static int GetScenePlayedCount (ScenesList scene) {
			return PlayerPrefs.GetInt(scene + PlayedCountKey);
		}

		// use in mission list to find out that which minigame status
		public static void SetMiniGameStatus (MissionName missionName, bool status) {
			PlayerPrefs.SetInt(MiniGameStatusKey + missionName, status == true ? 1 : 0);
		}

		public static void SetMiniGameStatus (Season2Missions.S2MissionName missionName, bool status) {
			PlayerPrefs.SetInt (MiniGameStatusKey + missionName, status == true ? 1 : 0);
		}

		public static bool GetMiniGameStatus (MissionName missionName) {
			return PlayerPrefs.GetInt (MiniGameStatusKey + missionName) == 1;
		}

		public static bool GetMiniGameStatus (Season2Missions.S2MissionName missionName) {
			return PlayerPrefs.GetInt (MiniGameStatusKey + missionName) == 1;
		}

		// closer user to mini game menu
		public static void SetEnterFromMiniGameMenu (bool status) {
			PlayerPrefs.SetInt(LoadMiniGameMenuKey, status ? 1 : 0);
		}

		public static bool GetEnterFromMiniGameMenu () {
			return PlayerPrefs.GetInt(LoadMiniGameMenuKey) == 1;
		}
		
		public static void SetNewMiniGameAlarm (bool status) {
			PlayerPrefs.SetInt(NewMiniGameKey, status ? 1 : 0);
		}

		public static bool GetNewMiniGameAlarm () {
			return PlayerPrefs.GetInt(NewMiniGameKey) == 1;
		}

		public static void SetEndOfSeasonOneStatus(bool status) {
			PlayerPrefs.SetInt(EndOfSeasonOneNotificationKey, status ? 1 : 0);
		}

		public static bool GetEndOfSeasonOneNotification () {
			return PlayerPrefs.GetInt(EndOfSeasonOneNotificationKey) == 1;
		}

		public static void SetSeasonEndStatus(int season, bool status) {
			PlayerPrefs.SetInt(SeasonEndingKey + season, status ? 1 : 0);
		}

		public static bool GetSeasonEndStatus (int season) {
			return PlayerPrefs.GetInt(SeasonEndingKey + season) == 1;
		}

		public static void SetShowNextSeason (int seasonIndex, bool status) {
			PlayerPrefs.SetInt(NextSeasonShowKey + seasonIndex, status ? 1 : 0);
		}

		public static bool GetShowNextSeason (int seasonIndex) {
			return PlayerPrefs.GetInt(NextSeasonShowKey + seasonIndex) == 1;
		}
		
		// use in season 2 controller to set difficulty 
		public static void SetDifficulty (float difficulty) {
			if(difficulty >= 1 && difficulty <= 3)
				PlayerPrefs.SetFloat(DifficultyKey, difficulty);
			else
				Debug.LogError("difficulty is out of range");
		}

		public static float GetDifficulty () {
			return PlayerPrefs.GetFloat(DifficultyKey);
		}

		public static void SetNextScene (int sceneIndex) {
			PlayerPrefs.SetInt(NextSceneToLoadKey, sceneIndex);
		}

		public static int GetNextScene () {
			return PlayerPrefs.GetInt(NextSceneToLoadKey);
		}
		
		// when scene is going to change dialog status is set to true or false
		public static void SetNextSceneDialogStatus (bool state) {
			PlayerPrefs.SetInt(DialogStatus, state == true ? 1 : 0);
		}

		public static bool GetNextSceneDialogStatus () {
			return PlayerPrefs.GetInt(DialogStatus) == 1;
		}

		public static void SetNextSceneDoorSound (bool state) {
			PlayerPrefs.SetInt(DoorSoundKey, state == true ? 1 : 0);
		}

		public static bool GetNextSceneDoorSound () {
			return PlayerPrefs.GetInt(DoorSoundKey) == 1;
		}

		public static void SetCharacterPos (int loadPosIndex) {
			PlayerPrefs.SetInt(CharacterPositionKey, loadPosIndex);
		}

		public static int GetCharacterPos () {
			return PlayerPrefs.GetInt(CharacterPositionKey);
		}

		public static void SetZoomStatus (bool state) {
			PlayerPrefs.SetInt(ZoomStatusKey, state == true ? 1 : 0);
		}

		public static bool GetZoomStatus () {
			return PlayerPrefs.GetInt(ZoomStatusKey, 0) == 1;
		}
		
		public static void SetFirstCameraZoom (float zoomSize) {
			PlayerPrefs.SetFloat(FirstZoomKey, zoomSize);
		}

		public static float GetFirstCameraZoom () {
			return PlayerPrefs.GetFloat(FirstZoomKey, 3.5f);
		}

		public static void SetTargetCameraZoom (float zoomSize) {
			PlayerPrefs.SetFloat(TargetZoomKey, zoomSize);
		}
		
		public static float GetTargetCameraZoom () {
			return PlayerPrefs.GetFloat(TargetZoomKey, 3.5f);
		}

		public static void SetDelayStatusForCameraZoom (bool state) {
			PlayerPrefs.SetInt(DelayStatusForZoomKey, state == true ? 1 : 0);
		}

		public static bool GetDelayStatusForCameraZoom () {
			return PlayerPrefs.GetInt(DelayStatusForZoomKey) == 1;
		}

		public static void SetTimeForZoom (float time) {
			PlayerPrefs.SetFloat(DelayTimeForZoomKey, time);
		}

		public static float GetTimeForZoom () {
			return PlayerPrefs.GetFloat(DelayTimeForZoomKey);
		}
		
		public static void ClearZoomCameraCache () {
			PlayerPrefs.DeleteKey(ZoomStatusKey);
			PlayerPrefs.DeleteKey(FirstZoomKey);
			PlayerPrefs.DeleteKey(TargetZoomKey);
			PlayerPrefs.DeleteKey(DelayStatusForZoomKey);
			PlayerPrefs.DeleteKey(DelayTimeForZoomKey);
		}

		public static void SetCameraPosStatus (bool state) {
			PlayerPrefs.SetInt(CameraPosStatusKey, state == true ? 1 : 0);
		} 

		public static bool GetCameraPosStatus () {
			return PlayerPrefs.GetInt(CameraPosStatusKey, 0) == 1;
		}

		public static void SetDelayStatusForChangeCameraPos (bool state) {
			PlayerPrefs.SetInt(DelayStatusForCameraChangeKeyPos, state == true ? 1 : 0);
		}

		public static bool GetDelayStatusForChangeCameraPos () {
			return PlayerPrefs.GetInt(DelayStatusForCameraChangeKeyPos) == 1;
		}
		
		public static void SetTimeForChangeCameraPos (float  time) {
			PlayerPrefs.SetFloat(DelayTimeForChangeCameraPos, time);
		}

		public static float GetTimeForChangeCameraPos () {
			return PlayerPrefs.GetFloat(DelayTimeForChangeCameraPos, 0f);
		}

		public static void ClearPositionCameraCache () {
			PlayerPrefs.DeleteKey(CameraPosStatusKey);
			PlayerPrefs.DeleteKey(DelayStatusForCameraChangeKeyPos);
			PlayerPrefs.DeleteKey(DelayTimeForChangeCameraPos);
		}

		// use when comic is start
		public static void SetItem (int itemIndex) {
			PlayerPrefs.SetInt(ItemIndexKey, itemIndex);
		}

		public static int GetItemIndex () {
			return PlayerPrefs.GetInt(ItemIndexKey);
		}

		// when comic end we set next comic and when game is start next comic is used for fill comicController
		public static void SetNextComic (int comicIndex) {
			PlayerPrefs.SetInt(ComicNameKey, comicIndex);
		}

		public static int GetNextComic () {
			return PlayerPrefs.GetInt(ComicNameKey);
		}

		public static void SetBusStatus(bool state) {
			PlayerPrefs.SetInt(BusStatusKey, state == true ? 1 : 0);
		}

		public static bool GetBusStatus() {
			return PlayerPrefs.GetInt(BusStatusKey) == 1;
		}

		public static void SetTutorialDone(MyItem item, bool state) {
			PlayerPrefs.SetInt(TutorialStatusKey + item.name.GetCategory, state == true ? 1 : 0);
		}

		public static bool GetTutorialDone(MyItem item) {
			return PlayerPrefs.GetInt(TutorialStatusKey + item.name.GetCategory) == 1;
		}

		public static void SetBackgroundImage(int index) {
			PlayerPrefs.SetInt(BackgroundImageKey, index);
		}

		public static int GetBackgroundImage() {
			return PlayerPrefs.GetInt(BackgroundImageKey);
		}

		public static void SetBagActivation(bool _state) {
			PlayerPrefs.SetInt(BagInventoryActivateKey, _state ? 1 : 0);
		}

		public static bool GetBagActivation() {
			return PlayerPrefs.GetInt(BagInventoryActivateKey) == 1;
		}

		// Age & Name & first press information page
		public static void SetAge (int age) {
			PlayerPrefs.SetInt(UserAgeKey, age);
		}

		public static int GetAge () {
			return PlayerPrefs.GetInt(UserAgeKey, 10);
		}

		public static void SetName(string nameOfUser) {
			PlayerPrefs.SetString(UserNameKey, nameOfUser);
		}

		public static string GetName() {
			return PlayerPrefs.GetString(UserNameKey, "نام");
		}

		// store if user has pressed "continue" in information page or not
		public static void SetFirstInformationStatus (bool status) {
			PlayerPrefs.SetInt(UserInfoKey, status ? 1 : 0);
		}

		public static bool GetFirstInformationStatus () {
			return PlayerPrefs.GetInt(UserInfoKey) == 1;
		}

		public static void SetCurrentScene (int sceneIndex) {
			PlayerPrefs.SetInt(CurrentSceneKey, sceneIndex); // current scene name
		}

		public static int GetCurrentScene () {
			return PlayerPrefs.GetInt(CurrentSceneKey);
		}

		
		public static void SetFirstIntroStatus (bool status) {
			PlayerPrefs.SetInt(FirstIntroKey, status ? 1 : 0);
		}

		public static bool GetFirstIntroStatus () {
			return PlayerPrefs.GetInt(FirstIntroKey) == 1;
		}

		// use in fill webDataManager season
		public static void SetSeason (int index) {
			PlayerPrefs.SetInt(SeasonKey, index);
		}

		public static int GetSeason () {
			return PlayerPrefs.GetInt(SeasonKey);
		}
		
		//Video Manager
		public static void SetVideoCacheStatus(string _dataName, int version) {
			PlayerPrefs.SetInt(VideoCacheStatusKey + _dataName, version);
		}

		public static int GetVideoCacheStatus(string _dataName) {
			return PlayerPrefs.GetInt(VideoCacheStatusKey + _dataName, 0);
		}
		
		public static void ClearVideoStatusCache() {
			PlayerPrefs.DeleteKey(VideoCacheStatusKey);
			foreach (var item in JsonConvert.DeserializeObject<List<DataItems>>(GetDataStatus()) ?? new List<DataItems>())
				PlayerPrefs.DeleteKey(VideoCacheStatusKey + item.Title);
		}

		// dataManager
		public static void SetDataStatus(string text) {
			PlayerPrefs.SetString(DataReceivedStatusKey, text);
		}

		public static string GetDataStatus() {
			return PlayerPrefs.GetString(DataReceivedStatusKey);
		}

		public static void ClearDataStatus() {
			PlayerPrefs.DeleteKey(DataReceivedStatusKey);
		}

		// character clothes
		public static void SetCloth( CharacterClothes characterClothes ) {
			PlayerPrefs.SetInt(CharacterClothesKey, (int) characterClothes);
		}
		
		public static CharacterClothes GetClothes() {
			return (CharacterClothes)PlayerPrefs.GetInt(CharacterClothesKey, 0);
		}

		public static void SetClothesMaterial (int index) {
			PlayerPrefs.SetInt(ClothesMaterialKey, index);
		}

		public static int GetClothesMaterial () {
			return PlayerPrefs.GetInt(ClothesMaterialKey, 0);
		}
		
		public static void SetRegisterStatus (bool status) {
			PlayerPrefs.SetInt(RegisterKey, status ? 1 : 0);
		}

		public static bool GetRegisterStatus () {
			return PlayerPrefs.GetInt(RegisterKey) == 1;
		}

		public static void SetInformationOnServerStatus (bool status) {
			PlayerPrefs.SetInt(InformationOnServerKey, status ? 1 : 0);
		}

		public static bool GetInformationOnServer () {
			return PlayerPrefs.GetInt(InformationOnServerKey) == 1;
		}

		public static void SetDonateStatus (int _amount) {
			PlayerPrefs.SetInt(DonateStatusKey, _amount);
		}

		public static int GetDonateStatus () {
			return PlayerPrefs.GetInt(DonateStatusKey);
		}

		//ShopController
		public static void SetPaymentMessageCont(string _season) {
			var count = GetPaymentMessageCount(_season) + 1;
			PlayerPrefs.SetInt(DonateMessageCountKey + _season, count);
		}

		public static int GetPaymentMessageCount(string _season) {
			return PlayerPrefs.GetInt(DonateMessageCountKey + _season);
		}

		public static void SetFirstBusInsideStatus(bool status) {
			PlayerPrefs.SetInt(FirstBusInside, status ? 1 : 0);
		}

		public static bool GetFirstBusInsideStatus() {
			return PlayerPrefs.GetInt(FirstBusInside) == 1;
		}

		public static void ClearBusInsideCache() {
			PlayerPrefs.DeleteKey(FirstBusInside);
		}
	}
}

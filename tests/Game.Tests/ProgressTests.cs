/*
 * Follows the player's progress across scenes: checkpoints saved to PlayerPrefs and restored, the
 * bag of items, the win and lose popups, the option popup and the analytics progression events.
 * Tests start the game through the HudTest base, then set mission flags on S1 and S2 directly or
 * through the event managers. Load registers a builder under the scene's enum name before the
 * scene controller loads it, so the level objects exist once the 2.5 s load finishes. Done and
 * Slots read back mission and bag state for the assertions.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.ActionZone;
using ZalvaFen.GameCamera;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using Season = ZalvaFen.Hud.Season;

namespace Game.Tests
{
    public class ProgressTests : HudTest
    {
        /// <summary>
        /// The six HUD slot images, Slot0 to Slot5, in bag order. Tests read their enabled state
        /// and sprite names.
        /// </summary>
        private Image[] Slots => Enumerable.Range(0, 6).Select(i => Find<Image>("Slot" + i)).ToArray();

        /// <summary>
        /// Indices of the season 1 missions marked done: with only mission 6 done it returns [6].
        /// </summary>
        private static int[] Done() => Enumerable.Range(0, S1.mission.Length).Where(i => S1.mission[i].infoForMission.missionIsDone).ToArray();

        /// <summary>Loads a level scene through the game's scene loader; the builder makes the level's objects.</summary>
        private void Load(ScenesList scene, System.Action builder = null)
        {
            // The builder is registered under the enum's name so that the load runs it. The check
            // that follows confirms the load finished within 2.5 s.
            if (builder != null) EngineHost.RegisterScene(scene.ToString(), builder);
            manager.sceneController.LoadNextScene((int) scene);
            EngineHost.Run(2.5f);
            Assert.Equal(scene.ToString(), SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FinishedLevelSavesItsCheckpointTheBoardListsItAndLoadingItRebuildsTheMissions()
        {
            StartGame();
            S1.mission[4].infoForMission.missionIsDone = true;
            Load(ScenesList.ObnezoIndoorHouse, () =>
            {
                var level = Level<LevelController>("Level", ("gameStatus", GameStatus.InGame), ("saveThisLevelForCheckpoint", true));
                Set(level.gameObject.AddComponent<CheckPointStatus>(), "currentSceneToSave", ScenesList.ObnezoIndoorHouse);
                Set(level.GetComponent<CheckPointStatus>(), "lastMissionDoneToSave", Missions.MissionName.GoToFamily);
                // Bits 2 and 4 give the flag value 20. The saved status string lists the set bits
                // as "2-4".
                Set(level.GetComponent<CheckPointStatus>(), "missionName", (Missions.MissionName) (1 << 2 | 1 << 4));
                level.gameObject.SetActive(true);
            });
            Assert.Equal(GameStatus.InGame, Status);
            Assert.Equal("1", Prefs("levelIndexForSavingObnezoIndoorHouse"));
            Assert.Equal("2-4", PlayerPrefs.GetString("levelStatusKey_ObnezoIndoorHouse"));

            // The season 1 board of the season menu lists it; its slot loads it.
            Until(() => Loaded(1));
            // The season 1 board enables only the first checkpoint. Tapping the second does
            // nothing, and the new-game button stays shown.
            Send(GameStatus.SeasonMenu);
            Frames();
            Tap("Season1Button");
            Frames();
            Assert.True(Find<Image>("Season1CheckPoint0").enabled);
            Assert.False(Find<Image>("Season1CheckPoint1").enabled);
            Assert.False(Example.SceneZero.Tap("Season1CheckPoint1"));
            Assert.True(Shown("NewGameSeason1")); // its first scene, ObnezoRoom, is not saved

            // Extra progress is faked before loading the checkpoint. Loading restores done
            // missions to exactly 2 and 4, assigns mission 4, drops the taken item of mission 7
            // and deletes zoomStatus.
            S1.mission[7].infoForMission.missionIsDone = S1.mission[7].items[0].itemIsTaken = true;
            PlayerPrefs.SetInt("zoomStatus", 1);
            Tap("Season1CheckPoint0");
            EngineHost.Run(2.5f);
            Assert.Equal("ObnezoIndoorHouse", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] {2, 4}, Done());
            Assert.True(S1.mission[4].infoForMission.missionAssigned);
            Assert.False(S1.mission[7].items[0].itemIsTaken);
            Assert.False(PlayerPrefs.HasKey("zoomStatus"));

            // Season 2 mission 0 is done beforehand. The handler saves "1-3" for its two mission
            // names, and loading brings back missions 1 and 3 as the only done ones.
            S2.s2Mission[0].infoForMission.missionIsDone = true;
            Load(ScenesList.StadiumHallWay, () =>
            {
                var level = Level<Season2LevelController>("Level2", ("saveThisLevelForCheckpoint", true));
                Set(level.gameObject.AddComponent<CheckPointHandler>(), "currentSceneToSave", ScenesList.StadiumHallWay);
                Set(level.GetComponent<CheckPointHandler>(), "s2MissionNames", new[] {Season2Missions.S2MissionName.Recovery, Season2Missions.S2MissionName.FindTorch});
                level.gameObject.SetActive(true);
            });
            Assert.Equal("1-3", PlayerPrefs.GetString("levelStatusKey_StadiumHallWay"));
            // The load button's scenePos of 2 is what later appears as PositionKey "2".
            var load = Level<Season2CheckPointButton>("Load", ("scenePos", (ScenePos) 2), ("buttonFx", Sound()));
            (load.button, load.sceneName) = (load.gameObject.AddComponent<Button>(), ScenesList.StadiumHallWay);
            load.gameObject.SetActive(true);
            Frames();
            load.button.onClick.Invoke();
            EngineHost.Run(2.5f);
            Assert.Equal(new[] {1, 3}, Enumerable.Range(0, S2.s2Mission.Length).Where(i => S2.s2Mission[i].infoForMission.missionIsDone));
            Assert.Equal("2", Prefs("PositionKey"));
        }

        [Fact]
        public void CompletedMissionsPutTheirItemsInTheBagWhichCanBeUsedAndCleared()
        {
            StartGame();
            var slots = Slots;
            // Completing GetDepotKey marks mission 6 done, takes its item, stores item_index "1"
            // and shows DepotKey in the first slot.
            manager.eventManager.SetMissionStatus(true, (int) Missions.MissionName.GetDepotKey, 0);
            Assert.Equal(new[] {6}, Done());
            Assert.True(S1.mission[6].items[0].itemIsTaken);
            Assert.Equal("1", Prefs("item_index"));
            Assert.Equal("DepotKey", slots[0].sprite.name);

            // The four travel items fill slots after the key; the sixth slot stays empty.
            manager.eventManager.SetMissionStatus(true, (int) Missions.MissionName.CollectTravelItems, 0); // the key still in the bag
            Assert.Equal(new[] {"DepotKey", "Torch", "SleepBag", "Rope", "Hellmet", null}, slots.Select(s => s.enabled ? s.sprite.name : null));
            // Removing SleepBag closes its gap. ConsentLetter then goes at the end, and itemIndex
            // lists the item indices in slot order.
            manager.inventory.RemoveItem(Missions.NameItem.SleepBag);
            manager.eventManager.SetMissionStatus(true, (int) Missions.MissionName.GetConsentLetter, 0); // the next item: the others stay, once each
            Assert.Equal(new[] {"DepotKey", "Torch", "Rope", "Hellmet", "ConsentLetter", null}, slots.Select(s => s.enabled ? s.sprite.name : null));
            Assert.Equal(new[] {1, 3, 5, 6, 2}, manager.inventory.itemIndex);
            manager.inventory.ClearItems();
            Assert.DoesNotContain(slots, s => s.enabled);
            Assert.Empty(EventManager.ItemName);

            // Season 2 items use the same six slots. Removing Fuse shifts BridgeItem into slot 0.
            Season2EventManager.Instance.SetMissionStatus(true, (int) Season2Missions.S2MissionName.FindFuse);
            Assert.True(S2.s2Mission[6].infoForMission.missionIsDone);
            Season2EventManager.Instance.SetMissionStatus(true, (int) Season2Missions.S2MissionName.FindBridgeItems);
            Assert.Equal(new[] {"Fuse", "BridgeItem"}, slots.Take(2).Select(s => s.sprite.name));
            manager.inventory.RemoveSeason2Item(Season2Missions.NameItem.Fuse);
            Assert.Equal(new[] {"BridgeItem", null}, slots.Take(2).Select(s => s.enabled ? s.sprite.name : null));
            manager.inventory.ClearSeason2Items();
            Assert.False(slots[0].enabled);

            // Alternate taps on the bag button move the Bag animator between its OpenBag and
            // CloseBag states.
            Tap("BagButton");
            Assert.True(Find<Animator>("Bag").GetCurrentAnimatorStateInfo(0).IsName("OpenBag"));
            Tap("BagButton");
            Assert.True(Find<Animator>("Bag").GetCurrentAnimatorStateInfo(0).IsName("CloseBag"));
        }

        [Fact]
        public void WinPopupContinueDoesTheMissionGivesItsItemsAndLoadsTheNextSceneLossShowsTheLosePopup()
        {
            StartGame();
            var raised = 0;
            // Counts goNextScene raises, to show which continue path raises it.
            manager.goNextScene += () => raised++;
            var win = Asset<ChangeSceneData>("Scene/ChangeSceneData");
            // The ChangeSceneData asset holds the win result and the target scene. The win popup
            // shows its canvas and pauses time at timeScale 0.
            win.SetWinStatus(true, Missions.MissionName.GetDepotKey, new[] {Missions.NameItem.DepotKey});
            win.sceneToChange((int) ScenesList.ObnezoIndoorHouse);
            Send(GameStatus.WinPopup);
            Frames();
            Assert.True(Shown("WinPopupCanvas"));
            Assert.Equal(0f, Time.timeScale);

            // Continue does mission 6, puts DepotKey in the bag, raises goNextScene once, and
            // restores timeScale 1 once the next scene has loaded.
            Tap("ContinueButton");
            Assert.Equal(new[] {6}, Done());
            Assert.Equal("DepotKey", Slots[0].sprite.name);
            Assert.Equal(1, raised);
            EngineHost.Run(2.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("ObnezoIndoorHouse", SceneManager.GetActiveScene().name);

            // The season 2 asset does FindFuse and loads PowerRoom without raising goNextScene
            // again, so the count stays at 1.
            var s2Win = Asset<Season2ChangeSceneData>("Scene/S2ChangeSceneData");
            s2Win.SetWinStatus(true, Season2Missions.S2MissionName.FindFuse, new[] {Season2Missions.NameItem.Fuse});
            s2Win.sceneToChange((int) ScenesList.PowerRoom);
            Send(GameStatus.WinPopup);
            Frames();
            Tap("ContinueButton");
            EngineHost.Run(2.5f);
            Assert.True(S2.s2Mission[6].infoForMission.missionIsDone);
            Assert.Equal("PowerRoom", SceneManager.GetActiveScene().name);
            Assert.Equal(1, raised);

            // The lose popup replaces the win canvas and pauses time as well.
            Send(GameStatus.LoosPopup);
            Frames();
            Assert.True(Shown("LoosPopupCanvas"));
            Assert.False(Shown("WinPopupCanvas"));
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void OptionPopupChoiceWritesTheNextSceneDoesTheMissionRemovesItemsAndLoadsIt()
        {
            StartGame();
            // DepotKey is in the bag and missions 4 and 6 are done before the option popup removes
            // the key.
            manager.eventManager.SetMissionStatus(true, (int) Missions.MissionName.GetDepotKey, 0);
            S1.mission[4].infoForMission.missionIsDone = true;
            ActionManager zone = null;
            Load(ScenesList.ObnezoRoom, () =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                zone = Level<ActionManager>("Zone");
                (zone.missionNameToUnlock, zone.actionBox) = (Missions.MissionName.GoToFamily, new GameObject("ActionBox"));
                // The popup audio lasts 2 s, which Act passes on as the character background time.
                Set(zone.gameObject.AddComponent<PopupHandler>(), "popUpAudioData", Sound("", 2f));
                Set(zone.GetComponent<PopupHandler>(), "optionPopupData", new OptionPopupData
                {
                    questionText = "Go to the depot?", yesAudioData = Sound("", 1f), removeItemOnClickForYes = true, itemNamesForYes = new[] {Missions.NameItem.DepotKey},
                    yesChoice = new SceneToLoad {currentScene = ScenesList.ObnezoRoom, nextScene = ScenesList.Depot, posToLoad = (ScenePos) 2, missionHasDone = Missions.MissionName.FindBag},
                    cameraStatusForYesChoice = Set(new CameraStatus(), "changeCameraPos", true), noChoice = new SceneToLoad(), cameraStatusForNoChoice = new CameraStatus()
                });
                zone.gameObject.SetActive(true);
            });
            // Acting on the zone starts the popup audio and hides the action box.
            zone.Act(null);
            Assert.Equal(2f, SoundManagerData.Instance.GetCharacterBgTime());
            Assert.False(zone.actionBox.activeSelf);
            zone.gameObject.SetActive(false); // the zone is turned off and on again, then tapped again: its question stays
            zone.gameObject.SetActive(true);
            zone.Act(null);
            // The option popup mode shows the question kept from the zone's popup data.
            Send(GameStatus.OptionPopupMode);
            Frames();
            Assert.Equal("Go to the depot?", Find<Text>("QuestionText").text);

            // Yes writes SceneName, PositionKey, posState and currentSceneIndex, read back as
            // "6,2,1,3". It does FindBag, which adds mission 5 to the already done 4 and 6, closes
            // the popup and removes DepotKey from the bag.
            Tap("OptionYesButton");
            Assert.Equal("6,2,1,3", Prefs("SceneName", "PositionKey", "posState", "currentSceneIndex"));
            Assert.Equal(new[] {4, 5, 6}, Done());
            Assert.False(Shown("OptionPopupCanvas"));
            Assert.False(Slots[0].enabled);
            // The scene is still ObnezoRoom 0.9 s after the choice, and Depot has loaded 2.5 s
            // later.
            EngineHost.Run(0.9f);
            Assert.Equal("ObnezoRoom", SceneManager.GetActiveScene().name);
            EngineHost.Run(2.5f);
            Assert.Equal("Depot", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelStartAndCompleteReachTheAnalyticsWithNameAndTime()
        {
            StartGame();
            // StartGame leaves the analytics initialized.
            Assert.True(GameAnalytics.IsInitialized);
            Season2LevelController level = null;
            EngineHost.RegisterScene("StadiumHallWay", () => (level = Level<Season2LevelController>("Level")).gameObject.SetActive(true));
            manager.sceneController.LoadNextScene((int) ScenesList.StadiumHallWay);
            // Waits for the first progression event and takes its time as the level start. That
            // event carries Start and the loaded scene's name.
            Until(() => GameAnalytics.Events.Any());
            var started = Time.time;
            Assert.Equal(new object[] {GAProgressionStatus.Start, "StadiumHallWay"}, GameAnalytics.Events.Last().Args);
            EngineHost.Run(4f);
            // With SceneName set to StadiumSaloon, GoNextScene sends Complete with that name and
            // the elapsed time as a string. That string must equal Time.time - started formatted
            // the same way.
            PlayerPrefs.SetInt("SceneName", (int) ScenesList.StadiumSaloon);
            level.GoNextScene((int) ScenesList.StadiumSaloon);
            var complete = GameAnalytics.Events.Last().Args;
            Assert.Equal(new object[] {GAProgressionStatus.Complete, "StadiumSaloon"}, complete.Take(2));
            Assert.Equal((Time.time - started).ToString(), complete[2]);
        }
    }
}

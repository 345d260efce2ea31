/*
 * Plays the Electrification puzzle in its current class set and in its older one, on levels built
 * inactive with their tiles as children so that every component wakes together once the level is
 * switched on. Tiles are tapped by sending OnMouseDown, and each check reads whether the light is
 * lit. A light that stays on for 1.6 s moves the game on: to the next level, to the win popup
 * after the last story level, or, in the older set, back to the first build scene. The last two
 * tests build a grid of two rows in which one turned wire links the power source to a closed loop
 * of wires that reaches the light.
 */
using Season2.MiniGames.Electrification.Script;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using static ZalvaFen.MissionAndItems.Season2Missions;
using Light = Season2.MiniGames.Electrification.Script.Light;

namespace Game.Tests
{
    public class Season2ElectrificationTests : Season2Test
    {
        /// <summary>A tile on the (inactive) level object, so that it wakes with the level.</summary>
        static T Tile<T>(GameObject level) where T : Component
        {
            // The tile is parented under the level, so while the level is inactive the tile stays
            // inactive too, and it wakes when the level does.
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(level.transform);
            return go.AddComponent<T>();
        }

        /// <summary>A straight power source (left-right, turned right) feeding up into a wire turned right, and a light above that takes power from below.</summary>
        static GameObject Level(ElLevelController.ColorLight colour, bool active)
        {
            var level = new GameObject("level");
            // The level stays inactive until its controller and tiles are set, so they wake with
            // every field in place.
            level.SetActive(false);
            var power = Tile<ElPowerSource>(level);
            power.tileType = ElTile.TileType.Power;
            power.voltage = colour;
            // Sides 1 and 3, right and left, by the side numbers given at the third test.
            power.connections = new[] { 1, 3 };
            power.tileDirection = ElTile.TileDirection.Right;
            var line = Tile<ElLine>(level);
            line.tileType = ElTile.TileType.ConnectorLine;
            line.tileDirection = ElTile.TileDirection.Right;
            // One path, through sides 0 and 2, up and down.
            line.connections = new[] { new ElLine.Connection { tileConnections = new[] { 0, 2 } } };
            var light = Tile<ElLight>(level);
            light.tileType = ElTile.TileType.Light;
            light.tileDirection = ElTile.TileDirection.Down;
            light.color = colour;
            light.lightOn = new GameObject("on");
            light.lightOn.SetActive(false);
            var controller = level.AddComponent<ElLevelController>();
            controller.grids = new[] { new ElLevelController.Grids { grids = new ElTile[] { power, line, light } } };
            controller.powerSources = new[] { power };
            controller.lights = new[] { light };
            // Only the first level is made active; later ones are switched on by the manager.
            level.SetActive(active);
            return level;
        }

        static void Tap<T>(GameObject level, int times = 1) where T : Component
        {
            // Sends to the first component of type T found in the level's hierarchy, so it suits
            // levels with a single tile of that type.
            for (var i = 0; i < times; i++) level.GetComponentInChildren<T>().SendMessage("OnMouseDown");
        }

        [Fact]
        public void Electrification_TurnedWiresLightTheLightsLevelByLevelAndTheLastWins()
        {
            Tablet(S2MissionName.TurnPowerOn, ScenesList.Electrification);
            Make<Camera>();
            var manager = Make<ElLevelManager>();
            // A red level, active, followed by a green one that waits inactive.
            var levels = new[] { Level(ElLevelController.ColorLight.Red, true), Level(ElLevelController.ColorLight.Green, false) };
            Set(manager, "levels", levels);
            Set(manager, "maxStoryLevels", 2);
            Set(manager, "storySceneToLoad", Story(S2MissionName.TurnPowerOn));
            Set(manager, "tutorialGameObject", new GameObject());
            EngineHost.Frame();
            var light = levels[0].GetComponentInChildren<ElLight>();

            Tap<ElLight>(levels[0]);
            Tap<ElLine>(levels[0]);
            // One tap on the light and one on the wire leave the light unlit.
            Assert.False(light.isLightOn);
            // Three more taps make four taps on the light in all; its on-object is then shown, but
            // isLightOn is only true once the wire has had its second tap.
            Tap<ElLight>(levels[0], 3);
            Assert.True(light.lightOn.activeSelf);
            Tap<ElLine>(levels[0]);
            Assert.True(light.isLightOn);
            // After the light has stayed on for 1.6 s, the first level is switched off and the
            // second one on.
            EngineHost.Run(1.6f);
            Assert.False(levels[0].activeSelf);
            Assert.True(levels[1].activeSelf);

            EngineHost.Frame();
            Tap<ElLine>(levels[1]);
            // Even the last story level does not win at once; the popup comes only after the 1.6 s
            // wait.
            Assert.NotEqual(GameStatus.WinPopup, Status);
            EngineHost.Run(1.6f);
            Assert.Equal(GameStatus.WinPopup, Status);
        }

        [Fact]
        public void ElectrificationOldSet_LitLevelsGoOnAndTheLastGoesBackToSceneZero()
        {
            // Scene 0 of the build is named MainMenu, the scene the last level returns to.
            EngineHost.SetBuildScenes("MainMenu");
            var manager = Make<LevelManager>();
            manager.levels = new GameObject[2];
            for (var l = 0; l < 2; l++)
            {
                var level = manager.levels[l] = new GameObject("level");
                level.SetActive(false);
                var power = Tile<PowerSource>(level);
                power.tileType = TileType.Power;
                power.voltage = ColorLight.Blue;
                power.connections = new[] { 1, 3 };
                // The old tiles store their facing in a private rotateNumber, set here through
                // Set.
                Set(power, "rotateNumber", 1);
                var line = Tile<ElectricLine>(level);
                line.tileType = TileType.Line;
                Set(line, "rotateNumber", 1);
                line.connections = new[] { new ElectricLine.Connections { tileConnections = new[] { 0, 2 } } };
                var light = Tile<Light>(level);
                light.tileType = TileType.Light;
                light.color = ColorLight.Blue;
                Set(light, "rotateNumber", 2);
                light.lightOn = new GameObject("on");
                var puzzle = level.AddComponent<Electrification>();
                puzzle.grids = new[] { new Electrification.Grids { grids = new ElectricTile[] { power, line, light } } };
                puzzle.powerSources = new[] { power };
                puzzle.lights = new[] { light };
            }

            // Only the first level is switched on; a frame then lets its tiles wake.
            manager.levels[0].SetActive(true);
            EngineHost.Frame();
            Assert.False(manager.levels[0].GetComponentInChildren<Light>().isLightOn);
            // In the older set one tap on the wire lights the level.
            Tap<ElectricLine>(manager.levels[0]);
            Assert.True(manager.levels[0].GetComponentInChildren<Light>().isLightOn);
            EngineHost.Run(1.6f);
            Assert.True(manager.levels[1].activeSelf);

            EngineHost.Frame();
            Tap<ElectricLine>(manager.levels[1]);
            EngineHost.Run(1.6f);
            // After the last level the game goes back to build scene 0, MainMenu.
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        /// <summary>Columns x 0..3, rows y 0..1: the power source feeds right into a wire standing up and down; turned, it feeds a
        /// block of four wires that close a loop, one of which feeds a light on the left. Sides: 0 up, 1 right, 2 down, 3 left.</summary>
        [Fact]
        public void Electrification_AWireTurnedToFeedAClosedLoopLightsTheLightAndWins()
        {
            Tablet(S2MissionName.TurnPowerOn, ScenesList.Electrification);
            Make<Camera>();
            var manager = Make<ElLevelManager>();
            var level = new GameObject("level");
            level.SetActive(false);
            // A wire tile carrying one path through the given sides.
            ElTile Wire(params int[] sides)
            {
                var wire = Tile<ElLine>(level);
                wire.tileType = ElTile.TileType.ConnectorLine;
                wire.connections = new[] { new ElLine.Connection { tileConnections = sides } };
                return wire;
            }

            var power = Tile<ElPowerSource>(level);
            power.tileType = ElTile.TileType.Power;
            power.voltage = ElLevelController.ColorLight.Red;
            // Power goes out of the right side only.
            power.connections = new[] { 1 };
            var light = Tile<ElLight>(level);
            light.tileType = ElTile.TileType.Light;
            light.tileDirection = ElTile.TileDirection.Right;
            light.color = ElLevelController.ColorLight.Red;
            light.lightOn = new GameObject("on");
            // Standing up and down at column 1, row 0, it touches neither the power source's right
            // side nor the left side of the wire at column 2; a single tap turns it to carry the
            // power across.
            var feed = Wire(0, 2);
            var controller = level.AddComponent<ElLevelController>();
            // Each Grids entry is one column, read from row 0 to row 1. Column 0 holds the power
            // source and an empty tile; column 1 holds the feed wire and the light; columns 2 and
            // 3 hold four wires. Their sides join (2,0) to (2,1) and to (3,0), and (3,0) to (3,1)
            // and (3,1) to (2,1), which closes the loop, while the left side of (2,1) reaches the
            // light.
            controller.grids = new[]
            {
                new ElLevelController.Grids { grids = new[] { power, Tile<ElTile>(level) } }, new ElLevelController.Grids { grids = new[] { feed, light } },
                new ElLevelController.Grids { grids = new[] { Wire(3, 0, 1), Wire(1, 2, 3) } }, new ElLevelController.Grids { grids = new[] { Wire(3, 0), Wire(2, 3) } }
            };
            controller.powerSources = new[] { power };
            controller.lights = new[] { light };
            Set(manager, "levels", new[] { level });
            Set(manager, "maxStoryLevels", 1);
            Set(manager, "storySceneToLoad", Story(S2MissionName.TurnPowerOn));
            Set(manager, "tutorialGameObject", new GameObject());
            // Switched on only after the controller and manager are filled.
            level.SetActive(true);
            EngineHost.Frame();

            Assert.False(light.isLightOn);
            // A single tap on the feed wire completes the path from the power source through the
            // loop to the light.
            feed.SendMessage("OnMouseDown");
            Assert.True(light.isLightOn);
            EngineHost.Run(1.6f);
            // The only story level is lit, so after 1.6 s the win popup shows.
            Assert.Equal(GameStatus.WinPopup, Status);
        }

        /// <summary>The same loop in the older set of the game's classes.</summary>
        [Fact]
        public void ElectrificationOldSet_AWireTurnedToFeedAClosedLoopLightsTheLight()
        {
            EngineHost.SetBuildScenes("MainMenu");
            var manager = Make<LevelManager>();
            var level = new GameObject("level");
            level.SetActive(false);
            manager.levels = new[] { level };
            ElectricTile Wire(params int[] sides)
            {
                var wire = Tile<ElectricLine>(level);
                wire.tileType = TileType.Line;
                wire.connections = new[] { new ElectricLine.Connections { tileConnections = sides } };
                return wire;
            }

            var power = Tile<PowerSource>(level);
            power.tileType = TileType.Power;
            power.voltage = ColorLight.Blue;
            power.connections = new[] { 1 };
            var light = Tile<Light>(level);
            light.tileType = TileType.Light;
            // The older light takes its facing as rotateNumber 1 rather than a tile direction.
            Set(light, "rotateNumber", 1);
            light.color = ColorLight.Blue;
            light.lightOn = new GameObject("on");
            var feed = Wire(0, 2);
            var puzzle = level.AddComponent<Electrification>();
            puzzle.grids = new[]
            {
                new Electrification.Grids { grids = new[] { power, Tile<ElectricTile>(level) } }, new Electrification.Grids { grids = new[] { feed, light } },
                new Electrification.Grids { grids = new[] { Wire(3, 0, 1), Wire(1, 2, 3) } }, new Electrification.Grids { grids = new[] { Wire(3, 0), Wire(2, 3) } }
            };
            puzzle.powerSources = new[] { power };
            puzzle.lights = new[] { light };
            level.SetActive(true);
            EngineHost.Frame();

            Assert.False(light.isLightOn);
            feed.SendMessage("OnMouseDown");
            Assert.True(light.isLightOn);
            EngineHost.Run(1.6f);
            // In the older set the only level, once lit, returns to MainMenu.
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
    }
}

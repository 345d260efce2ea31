/*
 * Drives the runner mini-game scene through its play rules as xUnit facts, using the helpers of
 * Season1GamesBTest. Runner builds the whole scene from bare GameObjects and wires the references
 * each script reads. It makes the hero, the classmate with its AI eye points, the ground, the
 * managers, the object pool, the background tiles and the two HUD buttons, and only then calls
 * Load, so every fact calls Runner first. Input comes through EngineHost as pointer state, single
 * frames and timed runs. Contacts are delivered by sending Unity messages such as
 * OnCollisionEnter2D and OnTriggerEnter2D directly. Swipe, Fight and Pass package the three
 * repeated interactions, and the facts then check speeds, animator states, HUD text, pool contents
 * and the game status at set times.
 */
using System.Linq;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Character.Hamkelasi;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player;
using Season1.MiniGames.Obnezo2Runner.Scripts.Manager.Environment;
using Season1.MiniGames.Obnezo2Runner.Scripts.Other.Animation;
using Season1.MiniGames.Obnezo2Runner.Scripts.Other.Application;
using Season1.MiniGames.Obnezo2Runner.Scripts.Other.Collider;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;

namespace Game.Tests
{
    public class RunnerTests : Season1GamesBTest
    {
        /// <summary>
        /// Filled by Runner for the facts to inspect; xUnit creates a new test class instance for
        /// each fact, so nothing carries over between facts.
        /// </summary>
        Controller_Player player;
        Controller_Health classmate;
        Manager_HUD hud;
        Collider2D ground;
        GameObject track;
        Button boostButton, fireButton;

        /// <summary>
        /// Passed as the other collider whenever a trigger is told that the hero entered it.
        /// </summary>
        Collider2D PlayerCollider => player.GetComponent<Collider2D>();

        /// <summary>A prefab: an object kept out of the way, that the scene's scripts clone.</summary>
        GameObject Prefab(string name, string tag = "Untagged", params System.Type[] components)
        {
            var go = Obj(name, components);
            go.tag = tag;
            // Parked at y -1000, far below the ground at -1.5, so the prefab itself stays out of
            // the play area and only its clones are placed.
            go.transform.position = new Vector3(0, -1000);
            return go;
        }

        /// <summary>
        /// Builds a tile prefab with a New and a Destroy trigger child, plus one empty child for
        /// each name in parts; Pass and the track fact look these children up by name.
        /// </summary>
        GameObject Tile(string name, params string[] parts)
        {
            var tile = Prefab(name);
            // New is the trigger Pass fires to ask for the next tile; Destroy is the one the track
            // fact fires to remove a passed tile after a delay.
            Set(Child(tile, "New", typeof(Trigger_NextBackground)).GetComponent<Trigger_NextBackground>(), "TriggerType", Trigger_NextBackground.triggerType.New);
            Set(Child(tile, "Destroy", typeof(Trigger_NextBackground)).GetComponent<Trigger_NextBackground>(), "TriggerType", Trigger_NextBackground.triggerType.Destroy);
            foreach (var part in parts) Child(tile, part);
            return tile;
        }

        /// <summary>The runner scene: hero, classmate, HUD with the boost and fire buttons, managers, pool and track.</summary>
        void Runner(float classmateX = 5, float classmateSpeed = 10, int fireLoop = -1, bool replay = false)
        {
            // All objects below are created and wired before Load at the end of this method.
            Persistent(ScenesList.Obnezo2Runner);
            MainCamera().transform.position = new Vector3(0, 0, -10);
            // missionIsDone marks a replay: the kill facts expect three kills to win on a first
            // run and six on a replay.
            Mission(Missions.MissionName.PlayRunner).infoForMission.missionIsDone = replay;
            var hero = Obj("Mahdiar", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(Controller_Player), typeof(Controller_Player_Health));
            player = hero.GetComponent<Controller_Player>();
            // runSpeed 10 is the base that the distance, boost and falling-behind facts measure
            // against; jump power 20 comes back as the jump velocity in the swipe fact.
            player.runSpeed = 10;
            Set(player, "jumpMahdiarPower", 20);
            Set(player, "obnezoAnimator", hero.GetComponent<Animator>());

            // The classmate's health script holds its collider, body, renderer, mover and gun, and
            // its AI reads the eye points set below.
            var mate = Obj("Hamkelasi", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Controller_Sprite),
                typeof(Controller_Hamkelasi), typeof(Controller_Health), typeof(Controller_Move), typeof(Controller_Gun), typeof(Controller_AI));
            mate.transform.position = new Vector3(classmateX, 0);
            mate.GetComponent<Controller_Sprite>().Animator = mate.GetComponent<Animator>();
            Set(mate.GetComponent<Controller_Hamkelasi>(), "ControllerSprite", mate.GetComponent<Controller_Sprite>());
            classmate = mate.GetComponent<Controller_Health>();
            classmate.col = mate.GetComponent<Collider2D>();
            classmate.rig = mate.GetComponent<Rigidbody2D>();
            classmate.rend = mate.GetComponent<SpriteRenderer>();
            classmate.controllerMove = mate.GetComponent<Controller_Move>();
            classmate.controllerMove.runSpeed = classmateSpeed;
            classmate.controllerMove.animator = mate.GetComponent<Animator>();
            classmate.controllerGun = mate.GetComponent<Controller_Gun>();
            classmate.controllerGun.ProjectileFirePosition = mate.transform;
            // fireLoop defaults to -1; the shooting fact passes 2 and expects an enemy projectile
            // after about four seconds.
            classmate.controllerGun.FireLoopInterval = fireLoop;
            // The eye points lie ahead of the classmate at local x 1 to 4. The top pair is at y 1
            // and the bottom pair at y -0.4, and the obstacle fact places a rock on one line or
            // the other.
            var ai = mate.GetComponent<Controller_AI>();
            (ai.TopStart, ai.TopEnd, ai.BottomStart, ai.BottomEnd) = (Eye(mate, 1, 1), Eye(mate, 4, 1), Eye(mate, 1, -0.4f), Eye(mate, 4, -0.4f));
            // The same classmate health is given to both of the player's fields.
            Set(player, "enemyHealth", classmate);
            Set(player, "controllerHealth", classmate);
            // A ground strip 10000 units wide at y -1.5; facts that need a landing send this
            // collider as the collision.
            ground = Obj<BoxCollider2D>("Ground");
            ground.transform.position = new Vector3(0, -1.5f);
            ((BoxCollider2D) ground).size = new Vector2(10000, 0.5f);

            // All managers share one object; the facts reach them through these locals or their
            // Instance fields.
            var managers = Obj("Managers", typeof(Manager_Gameplay), typeof(Manager_Audio), typeof(Manager_Camera), typeof(Manager_HUD), typeof(Manager_Scene),
                typeof(Manager_Touch), typeof(ObjectPooling), typeof(Manager_Background));
            var gameplay = managers.GetComponent<Manager_Gameplay>();
            (gameplay.MahdiarTransform, gameplay.EnemyTransform) = (hero.transform, mate.transform);
            managers.GetComponent<Manager_Audio>().BgMusicAudioSource = Child(managers, "Music", typeof(AudioSource)).GetComponent<AudioSource>();
            managers.GetComponent<Manager_Audio>().BgMusicPitch = 1;
            hud = managers.GetComponent<Manager_HUD>();
            (hud.TextRunDistance, hud.TextEnemyKills) = (Child(managers, "Distance", typeof(Text)).GetComponent<Text>(), Child(managers, "Kills", typeof(Text)).GetComponent<Text>());
            (hud.Panel_Lose, hud.Panel_Hud, hud.Panel_Tutorial) = (Child(managers, "Lose").transform, Child(managers, "Hud").transform, Child(managers, "Tutorial").transform);
            hud.Healthbar = Child(managers, "Health", typeof(Image)).GetComponent<Image>();
            hud.MedalKill = Child(managers, "Medal", typeof(Animator)).GetComponent<Animator>();
            Set(hud, "missionName", Missions.MissionName.PlayRunner);
            var scene = managers.GetComponent<Manager_Scene>();
            Set(scene, "missionName", Missions.MissionName.PlayRunner);
            Set(scene, "storySceneToLoad", new SceneToLoad {gameStatus = GameStatus.NestedMiniGame, nextScene = ScenesList.BusInside, missionHasDone = Missions.MissionName.PlayRunner});
            Set(scene, "miniGameSceneToLoad", new SceneToLoad {nextScene = ScenesList.MiniGameMenu});
            // Three pooled prefabs, four of each and allowed to grow. Item has no collider, while
            // EnemyItem and EnemyProjectile get a BoxCollider2D and Controller_Collision so the
            // facts can send triggers to them.
            managers.GetComponent<ObjectPooling>().itemsToPool = new[] {"Item", "EnemyItem", "EnemyProjectile"}.Select(tag => new ObjectPooling.ObjectPoolItem
            {
                amountToPool = 4, shouldExpand = true,
                objectToPool = tag == "Item" ? Prefab(tag, tag) : Prefab(tag, tag, typeof(BoxCollider2D), typeof(Controller_Collision))
            }).ToList();
            var background = managers.GetComponent<Manager_Background>();
            // Five backgrounds and five foreground tiles, indexed 0 to 4; foreground i carries a
            // Set i child, which tells the track fact which set a new tile came from.
            Set(background, "Background", Enumerable.Range(0, 5).Select(i => Child(managers, "Background" + i)).ToList());
            Set(background, "Forground", Enumerable.Range(0, 5).Select(i => Tile("Foreground" + i, "Set" + i)).ToList());
            // The Black tile is the spacer; its Change child is the trigger the track fact uses to
            // switch the active background.
            var black = Tile("Black", "Black");
            Child(black, "Change", typeof(Trigger_ChangeBackground));
            Set(background, "BackgroundBlack", black);
            // New tiles are spaced 40 units apart: the first tile placed lands at x 40 and the
            // tenth at 400.
            background.NextBackgroundPosition = new Vector3(40, 0);
            // The starting tile sits at the origin and carries Set0.
            track = Tile("Track", "Set0");
            track.transform.position = Vector3.zero;

            // Both HUD buttons start empty at fillAmount 0, and their click listeners are added
            // here; the facts press them with onClick.Invoke.
            var boost = Obj<Controller_Boost>("Boost", typeof(Image), typeof(Button), typeof(AnimScaleUpDown));
            Set(boost, "boostImage", boost.GetComponent<Image>()).GetComponent<Image>().fillAmount = 0;
            Set(boost, "animScaleUpDown", boost.GetComponent<AnimScaleUpDown>());
            (boostButton = boost.GetComponent<Button>()).onClick.AddListener(boost.ActiveBoost);
            var gun = Obj<Controller_Player_Gun>("Fire", typeof(Image), typeof(Button));
            Set(gun, "BoostImage", gun.GetComponent<Image>()).GetComponent<Image>().fillAmount = 0;
            // The hero's shots start one unit ahead of the hero, which the fire fact checks as
            // player x + 1.
            Set(gun, "ProjectileFirePosition", Eye(hero, 1, 0));
            var projectile = Prefab("Projectile", "Untagged", typeof(BoxCollider2D), typeof(Controller_Collision));
            // hitStatus Enemy is set on the projectile that the fire fact expects to damage the
            // classmate.
            Set(projectile.GetComponent<Controller_Collision>(), "hitStatus", Controller_Collision.Status.Enemy);
            Set(gun, "Projectile", projectile);
            (fireButton = gun.GetComponent<Button>()).onClick.AddListener(gun.ActiveBoost);
            Load();
        }

        /// <summary>
        /// Adds a child named Eye at a local offset and returns its transform; it serves as the
        /// AI's sensing points and as the gun muzzle.
        /// </summary>
        static Transform Eye(GameObject parent, float x, float y)
        {
            var eye = Child(parent, "Eye").transform;
            eye.localPosition = new Vector3(x, y);
            return eye;
        }

        /// <summary>
        /// Checks only animator layer 0 against the named state.
        /// </summary>
        static bool Is(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

        /// <summary>The player swipes: presses, moves the pointer by dy while holding, and lets go.</summary>
        static void Swipe(float dy)
        {
            // The pointer is pressed and held for one frame, then moved by dy and held for 0.2
            // seconds before release; positive dy is a swipe up.
            EngineHost.MousePosition = new Vector3(900, 500);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.MousePosition = new Vector3(900, 500 + dy);
            EngineHost.Run(0.2f);
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
        }

        /// <summary>The hero runs into the classmate and stays in contact for five physics steps.</summary>
        void Fight()
        {
            // One contact is reused for enter, each of the five stays and exit; in the kill facts
            // these five frames are enough for the classmate to die.
            var contact = new Collision2D(classmate.col);
            player.SendMessage("OnCollisionEnter2D", contact);
            for (var i = 0; i < 5; i++)
            {
                EngineHost.Frame();
                player.SendMessage("OnCollisionStay2D", contact);
            }

            player.SendMessage("OnCollisionExit2D", contact);
        }

        /// <summary>
        /// Fires the tile's New trigger with the hero's collider and returns the rightmost object
        /// named FrontBackground, which the facts treat as the tile just placed; if no tile is
        /// placed, the same rightmost one comes back.
        /// </summary>
        GameObject Pass(GameObject tile)
        {
            tile.transform.Find("New").SendMessage("OnTriggerEnter2D", PlayerCollider);
            return Object.FindObjectsOfType<Transform>().Where(t => t.name == "FrontBackground").OrderBy(t => t.position.x).Last().gameObject;
        }

        [Fact]
        public void TheHeroRunsOnAndTheDistanceCounts()
        {
            Runner();
            EngineHost.Run(2f);
            // At run speed 10, two seconds cover about 20 units; the range 19 to 20 allows for
            // frame timing.
            Assert.InRange(int.Parse(hud.TextRunDistance.text), 19, 20);
            Assert.InRange(Camera.main.transform.position.x, 5f, 20f); // the camera follows
        }

        [Fact]
        public void SwipeUpJumpsAndSwipeDownSlides()
        {
            Runner();
            Swipe(300); // in the air since the start: no jump
            Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.y);
            player.SendMessage("OnCollisionEnter2D", new Collision2D(ground)); // lands
            Swipe(300);
            // 20 is the jumpMahdiarPower set in Runner.
            Assert.Equal(20f, player.GetComponent<Rigidbody2D>().velocity.y);
            Assert.True(Is(player, "MahdiarJump"));
            // The camera zoom is 10.7 while jumping and 10.3 while sliding, compared to three
            // decimal places.
            Assert.Equal(10.7f, Manager_Camera.Instance.CameraZoom, 3);
            player.SendMessage("OnCollisionEnter2D", new Collision2D(ground)); // lands: runs again
            Assert.True(Is(player, "MahdiarRun"));
            Swipe(-300);
            Assert.True(Is(player, "MahdiarSlide"));
            Assert.Equal(10.3f, Manager_Camera.Instance.CameraZoom, 3);
        }

        [Fact]
        public void TheBoostButtonFillsThenBoostsUntilItIsEmpty()
        {
            Runner();
            var meter = boostButton.GetComponent<Image>();
            var music = Manager_Audio.Instance.BgMusicAudioSource;
            boostButton.onClick.Invoke(); // not charged yet
            Assert.Equal(10f, player.runSpeed);
            // 3.5 seconds fill the meter from 0 to 1.
            EngineHost.Run(3.5f);
            Assert.Equal(1f, meter.fillAmount);
            Assert.True(boostButton.GetComponent<AnimScaleUpDown>().AutoStart); // the button pulses
            boostButton.onClick.Invoke();
            // The boost raises the run speed from 10 to 13 and the music pitch to 1.2. After 1.5
            // seconds both fall back, the pitch to 0.9 rather than the 1 set in Runner.
            Assert.Equal(13f, player.runSpeed);
            Assert.Equal(1.2f, music.pitch);
            Assert.True(Is(player, "MahdiarMorghRun"));
            EngineHost.Run(1.5f);
            Assert.Equal(1f, boostButton.transform.localScale.x, 2); // the pulse stopped at its own size
            Assert.Equal(10f, player.runSpeed);
            Assert.Equal(0.9f, music.pitch);
            Assert.True(Is(player, "MahdiarRun"));
            Assert.InRange(meter.fillAmount, 0.05f, 0.5f); // charging again
            EngineHost.Run(3.5f);
            Assert.True(boostButton.GetComponent<AnimScaleUpDown>().AutoStart);
        }

        [Fact]
        public void TheFireButtonShootsOnceChargedAndTheShotHitsTheClassmate()
        {
            Runner();
            // Two seconds are not enough to charge the gun; three more are.
            EngineHost.Run(2f);
            fireButton.onClick.Invoke(); // not charged yet
            Assert.Empty(Object.FindObjectsOfType<Controller_Collision>().Where(c => c.name == "Projectile(Clone)"));
            EngineHost.Run(3f);
            fireButton.onClick.Invoke();
            var shot = Object.FindObjectsOfType<Controller_Collision>().Single(c => c.name == "Projectile(Clone)");
            Assert.Equal(player.transform.position.x + 1, shot.transform.position.x, 3);
            Assert.Equal(0f, fireButton.GetComponent<Image>().fillAmount);
            shot.SendMessage("OnTriggerEnter2D", classmate.col);
            // One hit takes the classmate from 100 to 80 health, and the shot ends up deactivated
            // in place.
            Assert.Equal(80, classmate.health);
            Assert.False(shot.gameObject.activeSelf);
        }

        [Fact]
        public void TouchingTheClassmateFightsItToDeathAndItComesBackAhead()
        {
            Runner();
            // The first contact alone switches the hero to the fight animation, before any stay
            // message.
            player.SendMessage("OnCollisionEnter2D", new Collision2D(classmate.col));
            Assert.True(Is(player, "MahdiarFight"));
            Fight();
            Assert.True(classmate.Dead);
            Assert.False(classmate.rend.enabled);
            Assert.Equal("1", hud.TextEnemyKills.text);
            Assert.True(Is(hud.MedalKill, "Medal_Enter"));
            // The classmate stays in place while dead for the first second. By 2.1 seconds after
            // the fight it is back with health 100, 40 units ahead of the hero, to whole-unit
            // precision.
            var x = classmate.transform.position.x;
            EngineHost.Run(1f);
            Assert.Equal(x, classmate.transform.position.x); // it does not move while dead
            EngineHost.Run(1.1f);
            Assert.False(classmate.Dead);
            Assert.True(classmate.rend.enabled && classmate.col.enabled);
            Assert.Equal(100, classmate.health);
            Assert.Equal(player.transform.position.x + 40, classmate.transform.position.x, 0);
        }

        [Fact]
        public void TheClassmateRunsJumpsAndSlidesOverObstaclesAndShootsFromFarAhead()
        {
            // Starting at x 30 with speed 10, the landed classmate is near 40 after one second.
            Runner(classmateX: 30, fireLoop: 2);
            var mate = classmate.GetComponent<Rigidbody2D>();
            mate.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
            EngineHost.Run(1f);
            Assert.InRange(mate.transform.position.x, 39f, 41f);
            // The rock is a bare collider at offset (2.5, -0.4), on the line between the bottom
            // eye points; one frame later the classmate jumps with velocity 20.
            var rock = new GameObject("Rock", typeof(BoxCollider2D));
            rock.transform.position = mate.transform.position + new Vector3(2.5f, -0.4f);
            EngineHost.Frame();
            Assert.Equal(20f, mate.velocity.y);
            Assert.True(Is(mate, "Hamkelasi_Jump"));
            mate.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
            // Moved to offset (2.5, 1), on the top eye line, the rock makes the landed classmate
            // slide instead.
            rock.transform.position = mate.transform.position + new Vector3(2.5f, 1f);
            EngineHost.Frame();
            Assert.True(Is(mate, "Hamkelasi_Slide"));
            Object.Destroy(rock);
            Assert.DoesNotContain(ObjectPooling.instance.pooledObjects, o => o.CompareTag("EnemyProjectile") && o.activeSelf);
            // With FireLoopInterval 2, no enemy shot is active before this wait and exactly one is
            // active after 4.1 seconds, up to two units behind the classmate.
            EngineHost.Run(4.1f);
            var shot = ObjectPooling.instance.pooledObjects.Single(o => o.CompareTag("EnemyProjectile") && o.activeSelf);
            Assert.InRange(shot.transform.position.x, mate.transform.position.x - 2, mate.transform.position.x); // fired from the classmate
        }

        [Fact]
        public void TheTrackRepeatsWithASpacerAndTheNextSetAfterEveryEightTiles()
        {
            Runner();
            // The first pass places a tile at 40 and activates two EnemyItem obstacles at y -6.
            var tile = Pass(track);
            Assert.Equal(40f, tile.transform.position.x);
            Assert.Equal(2, ObjectPooling.instance.pooledObjects.Count(o => o.CompareTag("EnemyItem") && o.activeSelf && o.transform.position.y == -6));
            Assert.Equal(tile, Pass(track)); // a passed trigger asks only once
            // Eight more passes place tiles at 80 through 360, the last being the Black spacer;
            // the pass after it lands at 400 with the Set1 part.
            for (var i = 2; i <= 9; i++) tile = Pass(tile);
            Assert.NotNull(tile.transform.Find("Black")); // the ninth new tile is the spacer
            var next = Pass(tile);
            Assert.Equal(400f, next.transform.position.x);
            Assert.NotNull(next.transform.Find("Set1"));
            // The spacer's Change trigger leaves only background 1 active.
            tile.transform.Find("Change").SendMessage("OnTriggerEnter2D", PlayerCollider);
            var backgrounds = (System.Collections.Generic.List<GameObject>) Get(Manager_Background.Instance, "Background");
            Assert.Equal(new[] {false, true, false, false, false}, backgrounds.Select(b => b.activeSelf));
            track.transform.Find("Destroy").SendMessage("OnTriggerEnter2D", PlayerCollider);
            // The first tile's Destroy trigger removes it between 14.9 and 15.1 seconds later;
            // Unity's bool conversion of a destroyed object turns false, which the next two
            // asserts read.
            EngineHost.Run(14.9f);
            Assert.True(track);
            EngineHost.Run(0.2f);
            Assert.False(track); // passed tiles go away
        }

        [Fact]
        public void ThreeKillsWinTheRun()
        {
            Runner();
            // Each round fights once and waits 2.1 seconds, the respawn time seen in the kill
            // fact, so the next Fight meets a live classmate; the win popup must not appear before
            // the last round.
            for (var kill = 1; kill <= 3; kill++)
            {
                Assert.NotEqual(GameStatus.WinPopup, Status);
                Fight();
                EngineHost.Run(2.1f);
            }

            Assert.Equal(GameStatus.WinPopup, Status);
            // After Continue on the win popup, the mission is marked done, and three seconds later
            // BusInside, the storySceneToLoad set in Runner, is active.
            Continue();
            Assert.True(Mission(Missions.MissionName.PlayRunner).infoForMission.missionIsDone);
            EngineHost.Run(3f);
            Assert.Equal("BusInside", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void OnAReplaySixKillsWin()
        {
            Runner(replay: true);
            for (var kill = 1; kill <= 6; kill++)
            {
                Assert.NotEqual(GameStatus.WinPopup, Status);
                Fight();
                EngineHost.Run(2.1f);
            }

            Assert.Equal(GameStatus.WinPopup, Status);
        }

        [Fact]
        public void ThreeHitsLose()
        {
            Runner();
            // Two passes activate at least the three EnemyItem obstacles indexed below.
            Pass(Pass(track));
            var obstacles = ObjectPooling.instance.pooledObjects.Where(o => o.CompareTag("EnemyItem") && o.activeSelf).ToArray();
            obstacles[0].SendMessage("OnTriggerEnter2D", PlayerCollider);
            // One hit leaves the health bar at 0.65; after the second, play goes on, and the third
            // stops it.
            Assert.Equal(0.65f, hud.Healthbar.fillAmount, 3);
            Assert.False(obstacles[0].activeSelf);
            obstacles[1].SendMessage("OnTriggerEnter2D", PlayerCollider);
            Assert.True(Manager_Gameplay.Instance.Playing);
            obstacles[2].SendMessage("OnTriggerEnter2D", PlayerCollider);
            Assert.False(Manager_Gameplay.Instance.Playing);
            Assert.True(Is(player, "MahdiarLose"));
            // After losing, the hero no longer moves forward.
            var x = player.transform.position.x;
            EngineHost.Run(0.5f);
            Assert.Equal(x, player.transform.position.x);
            player.SendMessage("ShowKillUI"); // the lose animation's event
            Assert.Equal(GameStatus.LoosPopup, Status);
            // Once the lose popup shows, the hero's collider is disabled.
            Assert.False(PlayerCollider.enabled);
        }

        [Fact]
        public void FallingSixtyUnitsBehindTheClassmateLoses()
        {
            // The gap starts at 45 and grows by 12 - 10 = 2 units a second, so only the second
            // check is past 60 and should lose.
            Runner(classmateX: 45, classmateSpeed: 12);
            EngineHost.Run(5.1f); // checked every ten seconds from five: 55 behind
            Assert.NotEqual(GameStatus.LoosPopup, Status);
            EngineHost.Run(10f); // 75 behind
            Assert.Equal(GameStatus.LoosPopup, Status);
        }
    }
}

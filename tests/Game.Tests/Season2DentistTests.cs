/*
 * Plays the Season 2 dentist mini-game through both of its class sets. The current set only lets
 * the button of the step's tool work, and each of the six steps puts the tool on the pointer,
 * touches it to the mouth and waits for it to finish before the game is won. The older set checks
 * that the eyes close while the brush is used, that brushing cleans a treated tooth, and that the
 * last cleaning writes "Game IS Done" to the log. Collisions are sent with SendMessage in both
 * directions or to the mouth, as physics would report them.
 */
using System;
using System.Collections.Generic;
using Season2.MiniGames.Dentist.Script;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using static ZalvaFen.MissionAndItems.Season2Missions;

namespace Game.Tests
{
    public class Season2DentistTests : Season2Test
    {
        /// <summary>
        /// A UI button whose click runs the given action; the Animator is added along with the
        /// button.
        /// </summary>
        static Button Button(Action click)
        {
            var button = Make("button", typeof(RectTransform), typeof(Image), typeof(Button), typeof(Animator)).GetComponent<Button>();
            button.onClick.AddListener(() => click());
            return button;
        }

        [Fact]
        public void Dentist_OnlyTheStepsToolWorksAndTreatedTeethBrushedCleanWin()
        {
            Tablet(S2MissionName.RepairGirlsTooth, ScenesList.Dentist);
            Make<Camera>();
            var step = Make<DeGameStep>();
            var mouth = Make("mouth", typeof(DeToothController)).GetComponent<DeToothController>();
            mouth.tag = "Player";
            Set(mouth, "particle", Make<ParticleSystem>());
            Set(mouth, "stroke", new GameObject());
            Set(mouth, "strokeAnimator", Make<Animator>());
            // One tooth each of Hole, Tartar and Yellow, with indices 0 to 2 and all registered
            // with the mouth.
            var kinds = new[] { DeTooth.ToothTypes.Hole, DeTooth.ToothTypes.Tartar, DeTooth.ToothTypes.Yellow };
            for (var i = 0; i < 3; i++)
            {
                var tooth = Make("tooth", typeof(SpriteRenderer), typeof(DeTooth)).GetComponent<DeTooth>();
                tooth.toothType = kinds[i];
                tooth.toothIndex = i;
                Set(tooth, "deToothController", mouth);
                mouth.teeth.Add(tooth);
            }

            var toolbar = Make<DeToolbars>();
            var buttons = new Button[4];
            var tools = new DeTool[4];
            for (var i = 0; i < 4; i++)
            {
                // Tool indices start at 1, so button i chooses tool i + 1. The value is copied
                // because a lambda that captured the loop variable i would see its last value, 4,
                // at click time.
                var kind = i + 1;
                buttons[i] = Button(() => toolbar.GetToolIndex(kind));
                tools[i] = Make("tool", typeof(BoxCollider2D), typeof(DeTool)).GetComponent<DeTool>();
                tools[i].toolIndex = kind;
                tools[i].particle = Make<ParticleSystem>();
                // Tools start hidden; choosing one through its button shows it.
                tools[i].gameObject.SetActive(false);
            }

            toolbar.tools = tools;
            toolbar.toolsBtn = buttons;
            Set(step, "Buttons", buttons);
            Set(step, "deTools", tools);
            Set(step, "DirtyTeeth", new List<DeTooth>());
            step.AffectedTeeth = new List<DeTooth>();
            var level = Make<DeLevelManager>();
            Set(level, "storySceneToLoad", Story(S2MissionName.RepairGirlsTooth));
            Set(level, "sfxAudioSource", Make<AudioSource>());
            Set(level, "itemToTake", new NameItem[0]);
            // The pointer is at (3, 2, 0) for the whole test, and a chosen tool shows at (3, 2,
            // 10), the pointer's x and y at z 10.
            PointAt(new Vector3(3, 2, 0));
            EngineHost.Frame();

            // Salt, brush, oil, brush, water, brush: the usable button, then its tool on the mouth.
            foreach (var tool in new[] { 0, 3, 1, 3, 2, 3 })
            {
                Assert.NotEqual(GameStatus.WinPopup, Status);
                // Exactly one button, the one for the current step, can be used; every other
                // button is off.
                Assert.Equal(new[] { tool }, Array.FindAll(new[] { 0, 1, 2, 3 }, i => buttons[i].interactable));
                buttons[tool].onClick.Invoke();
                EngineHost.Frame();
                Assert.Equal(new Vector3(3, 2, 10), tools[tool].transform.position);
                mouth.SendMessage("OnTriggerEnter2D", tools[tool].GetComponent<Collider2D>());
                // Both sides of the contact are reported, the mouth's and the tool's.
                tools[tool].SendMessage("OnTriggerEnter2D", mouth.GetComponent<Collider2D>());
                Assert.True(tools[tool].particle.isPlaying);
                // A brush step runs 8 s and the others 2 s; after that the tool is hidden again.
                EngineHost.Run(tool == 3 ? 8f : 2f);
                Assert.False(tools[tool].gameObject.activeSelf);
            }

            Assert.Equal(GameStatus.WinPopup, Status);
        }

        [Fact]
        public void DentistOldSet_TreatedTeethBrushedCleanReportTheGameDone()
        {
            // The older set: eyes, iris and tools are wired by hand, and the result is read from
            // the log.
            Make<Camera>();
            // The closed-eye object starts hidden and is shown only while brushing goes on.
            var closed = new GameObject("closed eye");
            closed.SetActive(false);
            Make<EyeController>().closedEye = new[] { closed };
            var iris = Make<IrisController>();
            iris.closedEyes = closed;
            // The iris moves at speed 5 up to 0.3 from its start.
            iris.limitMove = .3f;
            iris.speedMove = 5;
            var mouth = Make("mouth", typeof(Mouth), typeof(ToothController)).GetComponent<ToothController>();
            var teeth = new Tooth[2];
            for (var i = 0; i < 2; i++)
            {
                teeth[i] = Make("tooth", typeof(SpriteRenderer), typeof(Tooth)).GetComponent<Tooth>();
                teeth[i].toothType = i == 0 ? ToothTypes.Tartar : ToothTypes.Yellow;
                // Teeth are children of the mouth: a tartar tooth first, then a yellow one.
                teeth[i].transform.SetParent(mouth.transform);
            }

            var toolbar = Make<Toolbars>();
            toolbar.tools = new GameObject[3];
            toolbar.toolsBtn = new Button[3];
            for (var i = 0; i < 3; i++)
            {
                var kind = i + 1;
                toolbar.toolsBtn[i] = Button(() => toolbar.GetToolIndex(kind));
                toolbar.tools[i] = Make("tool", typeof(BoxCollider2D), typeof(Tools), typeof(ParticleEffect));
                toolbar.tools[i].GetComponent<Tools>().toolIndex = kind;
                toolbar.tools[i].GetComponent<ParticleEffect>().particle = Make<ParticleSystem>();
            }

            Make<DentistLevelManager>();
            PointAt(new Vector3(2, 1, 0));
            EngineHost.Frame();

            // Chooses a tool by its 1-based type, holds the mouse, runs a frame so the tool
            // follows the pointer, and reports the tool entering the mouth; for Oil, the check
            // that follows shows that (int)Oil - 1 is 2.
            void Use(ToolsType kind)
            {
                toolbar.toolsBtn[(int) kind - 1].onClick.Invoke();
                EngineHost.SetMouseButton(0, true);
                EngineHost.Frame();
                mouth.SendMessage("OnTriggerEnter2D", toolbar.tools[(int) kind - 1].GetComponent<Collider2D>());
            }

            Use(ToolsType.Oil);
            // The chosen tool shows at the pointer's x and y, (2, 1), at z 10.
            Assert.Equal(new Vector3(2, 1, 10), toolbar.tools[2].transform.position);
            Use(ToolsType.ToothBrash);
            // One frame of brushing closes the eyes and moves the iris to the right.
            EngineHost.Frame();
            Assert.True(closed.activeSelf);
            Assert.True(iris.transform.localPosition.x > 0);
            // 9.5 s of brushing clean the tartar tooth that had oil on it.
            EngineHost.Run(9.5f);
            Assert.True(teeth[0].ToothIsCleaned);
            // Letting the mouse go opens the eyes again.
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
            Assert.False(closed.activeSelf);

            Use(ToolsType.ToothBrash);
            // After six uses of salt the yellow tooth can be treated.
            for (var i = 0; i < 6; i++) Use(ToolsType.Salt);
            Assert.True(teeth[1].CanBeAffected);
            Assert.DoesNotContain("Game IS Done", Log);
            // Nothing is logged until the second tooth is brushed; 9.5 s later the game reports it
            // is done.
            Use(ToolsType.ToothBrash);
            EngineHost.Run(9.5f);
            Assert.Contains("Game IS Done", Log);
        }
    }
}

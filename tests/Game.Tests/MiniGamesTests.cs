/*
 * Drives each mini-game and the root scripts through the engine host and asserts what a player
 * would see. Each test builds its objects with Make, wires the HUD check and hint buttons through
 * Hud, sets the component fields, then advances time with EngineHost.Run or Frame before it
 * asserts anything. The fingerprint tests share Upright as their rotation tolerance. Make, Set and
 * Log come from the GameTest base.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniGames.FaceDetection.Script;
using MiniGames.Fingerprint.Script;
using MiniGames.Turbine.Script;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using UPersian.Components;
using Xunit;
using ZalvaFen;
using ZalvaFen.Hud;

namespace Game.Tests
{
    /// <summary>The mini-games of src/MiniGames with their HUD, and the root scripts (intro clip, UPersian example, FPS, pointer).</summary>
    public class MiniGamesTests : GameTest
    {
        /// <summary>
        /// Registers the callback on onClick, so a test presses the button with onClick.Invoke,
        /// which runs the same listeners a real click would.
        /// </summary>
        static Button Button(UnityAction click)
        {
            var button = Make<Button>();
            button.onClick.AddListener(click);
            return button;
        }

        // The mini-game HUD with its check and hint buttons, wired as its scene wires them.
        static (Button check, Button hint) Hud()
        {
            // The HUD's CheckButton and HintButton methods become the listeners of two plain
            // buttons, so pressing them reaches whichever mini-game is running.
            var hud = Make<MiniGameHudController>("MiniGameHud");
            return (Button(hud.CheckButton), Button(hud.HintButton));
        }

        static bool Upright(Component piece)
        {
            // eulerAngles.z lies in [0, 360), so a piece just past upright reads a small angle and
            // one just short of it reads near 360. For example, 5 and 355 both count as upright,
            // while 20 does not.
            var z = piece.transform.eulerAngles.z;
            return z > 0 && z <= 10 || z >= 350;
        }

        [Fact]
        public void FaceDetection_TargetShowsWhileMemorising_ThenMixedStripsAreMovedBackAndChecked()
        {
            var (check, hint) = Hud();
            // Two strips of three pictures each, with distanceX 2. Every picture gets a sprite so
            // the target face has something to copy.
            var strips = new FdContent[2];
            for (var s = 0; s < 2; s++)
            {
                strips[s] = Make<FdContent>("strip" + s);
                strips[s].countItem = 3;
                strips[s].buttonIndex = s;
                strips[s].distanceX = 2;
                strips[s].content = new GameObject("content").transform;
                strips[s].contentImages = Enumerable.Range(0, 3).Select(_ => Make<SpriteRenderer>()).ToArray();
                foreach (var picture in strips[s].contentImages) picture.sprite = new Sprite();
            }

            // Both index lists start empty. The level fills firstContentIndex with the pictures to
            // remember, and that list is read back after the first Run.
            var level = Make<FdLevelManager>();
            level.faceContents = strips;
            level.firstContentIndex = new List<int>();
            level.changedContentIndex = new List<int>();
            level.btnScripts = new FdContentBtn[2];
            for (var s = 0; s < 2; s++)
            {
                level.btnScripts[s] = Make<FdContentBtn>();
                level.btnScripts[s].contentIndex = s;
                level.btnScripts[s].selectedImage = new GameObject("selected");
            }

            // One dot per picture. The dot at the chosen index should be active once a strip shows
            // it.
            level.dots = new[] { new GameObject("dot0"), new GameObject("dot1"), new GameObject("dot2") };
            level.faceShowTimer = Make<Text>();
            level.showResult = Make<Text>();
            level.textTimer = 3;
            var face = Make<FdTargetFace>();
            face.targetIndex = new int[2];
            face.faceDetail = new[] { Make<Image>(), Make<Image>() };
            var select1 = Button(() => level.SelectContent(1));
            var left = Button(level.LeftButton);
            var right = Button(level.RightButton);

            // During memorising, each strip shows its remembered picture, the target face shows
            // the same sprite, and the countdown reads "1" after 1.5 s. A check pressed now leaves
            // the result text empty.
            EngineHost.Run(1.5f);
            var remembered = level.firstContentIndex.ToArray();
            Assert.Equal(remembered, strips.Select(s => s.indexNow));
            Assert.Same(strips[1].contentImages[remembered[1]].sprite, face.faceDetail[1].sprite);
            Assert.Equal("1", level.faceShowTimer.text);
            check.onClick.Invoke();
            Assert.Equal("", level.showResult.text);

            // By 3.5 s the countdown is hidden and the strips have been mixed away from the
            // remembered pictures, so a check answers "No".
            EngineHost.Run(2);
            Assert.False(level.faceShowTimer.enabled);
            Assert.NotEqual(remembered, strips.Select(s => s.indexNow));
            check.onClick.Invoke();
            Assert.Equal("No", level.showResult.text);

            // The hint moves strip 0 back to its remembered picture. Its content then sits at
            // -distanceX * (index + 1): for index 1 that is -2 * 2 = -4.
            hint.onClick.Invoke();
            EngineHost.Run(2);
            Assert.Equal(remembered[0], strips[0].indexNow);
            Assert.Equal(-2f * (remembered[0] + 1), strips[0].content.localPosition.x, 2);

            // Selecting strip 1 marks only its own button. The loop assumes that right steps
            // indexNow up and left steps it down.
            select1.onClick.Invoke();
            Assert.True(level.btnScripts[1].selectedImage.activeSelf);
            Assert.False(level.btnScripts[0].selectedImage.activeSelf);
            while (strips[1].indexNow != remembered[1])
                (strips[1].indexNow < remembered[1] ? right : left).onClick.Invoke();
            Assert.True(level.dots[remembered[1]].activeSelf);
            // With both strips back on the remembered pictures, the check answers "Yes" and the
            // HUD records checkNow.
            check.onClick.Invoke();
            Assert.Equal("Yes", level.showResult.text);
            Assert.True(MiniGameHudController.Instance.checkNow);
        }

        [Fact]
        public void Fingerprint_PiecesStartTurned_DragTurnsThemUpright_ScanTurnsGreenAndGoesToSceneZero()
        {
            // MainMenu is listed as the only build scene, so the final load of scene zero can be
            // checked by name.
            EngineHost.SetBuildScenes("MainMenu");
            var (check, _) = Hud();
            // The scanner's Animator is where the check leaves its Scan flag.
            var scanner = Make("scanner", typeof(Animator), typeof(FpScannerCheck)).GetComponent<Animator>();
            var level = Make<FpLevelManager>();
            var pieces = new FpRotateImage[2];
            for (var i = 0; i < 2; i++)
            {
                // Each piece gets the renderer whose colour the check changes and a BoxCollider2D,
                // and sits under the level object.
                pieces[i] = Make("piece", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FpRotateImage)).GetComponent<FpRotateImage>();
                pieces[i].transform.SetParent(level.transform);
            }

            // After 1.5 s no piece is upright. A check now still starts the scan, but the scene
            // does not change even 1.5 s later.
            EngineHost.Run(1.5f);
            Assert.DoesNotContain(pieces, Upright);
            check.onClick.Invoke();
            Assert.True(scanner.GetBool("Scan"));
            EngineHost.Run(1.5f);
            Assert.NotEqual("MainMenu", SceneManager.GetActiveScene().name);

            // With the left button held and Mouse X at 2, one drag frame turns a piece by about
            // 3.5 degrees. Mathf.Repeat keeps the difference positive across the wrap: going from
            // 358 to 1.5 gives 3.5.
            EngineHost.SetMouseButton(0, true);
            EngineHost.SetAxis("Mouse X", 2);
            foreach (var piece in pieces)
            {
                var before = piece.transform.eulerAngles.z;
                piece.SendMessage("OnMouseDrag");
                EngineHost.Frame();
                Assert.InRange(Mathf.Repeat(piece.transform.eulerAngles.z - before, 360), 3.4f, 3.6f);
                // At roughly 3.5 degrees a step, 200 steps cover 700 degrees, more than a full
                // turn, so every piece can reach the upright band.
                for (var n = 0; n < 200 && !Upright(piece); n++)
                {
                    piece.SendMessage("OnMouseDrag");
                    EngineHost.Frame();
                }
            }

            // number is 0 here, with every piece turned by dragging. In the hint test it reads -1
            // after one hint.
            Assert.Equal(0, level.number);
            // A check with every piece upright colours all pieces green and sets them to exactly 0
            // degrees. About a second later it loads MainMenu.
            check.onClick.Invoke();
            EngineHost.Frame();
            Assert.All(pieces, p => Assert.Equal(Color.green, p.GetComponent<SpriteRenderer>().color));
            Assert.All(pieces, p => Assert.Equal(0f, p.transform.eulerAngles.z, 3));
            EngineHost.Run(1.1f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Hud_CheckAndHintButtonsReachTheRunningMiniGame_HintTurnsOnePieceUprightOnce()
        {
            var (check, hint) = Hud();
            var scanner = Make("scanner", typeof(Animator), typeof(FpScannerCheck)).GetComponent<Animator>();
            var level = Make<FpLevelManager>();
            var pieces = new FpRotateImage[2];
            for (var i = 0; i < 2; i++)
            {
                // These pieces have no collider; only the hint turns them.
                pieces[i] = Make("piece", typeof(SpriteRenderer), typeof(FpRotateImage)).GetComponent<FpRotateImage>();
                pieces[i].transform.SetParent(level.transform);
            }

            EngineHost.Run(1.5f);
            // One hint, given 75 s to finish, turns only the first piece upright and leaves number
            // at -1.
            hint.onClick.Invoke();
            EngineHost.Run(75);
            Assert.True(Upright(pieces[0]));
            Assert.False(Upright(pieces[1]));
            Assert.Equal(-1, level.number);
            // A second hint does not turn the other piece; it sets that piece's dontUseHint
            // instead.
            hint.onClick.Invoke();
            Assert.True(pieces[1].dontUseHint);

            // The check still reaches the scanner and the HUD while a piece is left unsolved.
            check.onClick.Invoke();
            Assert.True(scanner.GetBool("Scan"));
            Assert.True(MiniGameHudController.Instance.checkNow);
        }

        [Fact]
        public void Turbine_SlicesAreMixed_TwoTapsSwapThem_CheckReportsDoneWhenAllInPlace()
        {
            var (check, _) = Hud();
            // The prefab is copied under the level, one copy per slice: puzzleSize 3 gives nine
            // pieces.
            var prefab = Make("piece", typeof(MeshRenderer), typeof(TuPuzzleSelection));
            var level = Make<TuLevelManager>();
            level.transform.localPosition = new Vector3(3, 3);
            level.puzzleSize = 3;
            level.puzzlePiece = prefab;
            EngineHost.Frame();

            var pieces = level.GetComponentsInChildren<TuPuzzleSelection>();
            Vector2 Shown(Component p) => p.GetComponent<Renderer>().material.mainTextureOffset;
            // Home reads a piece's world position divided by 3 as the texture offset it should
            // show when the picture is solved. The test relies on the level at (3, 3) laying
            // pieces out so this holds.
            Vector2 Home(Component p) => p.transform.position / 3;
            // Nine distinct offsets, at least one of them out of place, and each slice scaled to a
            // third of the texture.
            Assert.Equal(9, pieces.Select(Shown).Distinct().Count());
            Assert.Contains(pieces, p => Shown(p) != Home(p));
            Assert.All(pieces, p => Assert.True(p.GetComponent<Renderer>().material.mainTextureScale == new Vector2(1 / 3f, 1 / 3f)));
            check.onClick.Invoke();
            Assert.DoesNotContain("GAME IS DONE", Log);

            // Where is evaluated lazily during the loop, so a piece already put home by an earlier
            // swap is skipped. Tapping a piece and then the one showing its home offset swaps the
            // two offsets, which puts the first piece home.
            foreach (var piece in pieces.Where(p => Shown(p) != Home(p)))
            {
                var other = pieces.First(p => Shown(p) == Home(piece));
                piece.SendMessage("OnMouseDown");
                other.SendMessage("OnMouseDown");
                Assert.True(Shown(piece) == Home(piece));
            }

            // Once every offset matches its home, the check logs "GAME IS DONE".
            check.onClick.Invoke();
            Assert.Contains("GAME IS DONE", Log);
        }

        [Fact]
        public void IntroClip_BundleFromStreamingAssetsIsWrittenLoadedAndGivenToThePlayer()
        {
            // The bundle is written to persistentDataPath as "intro". The finally block deletes it
            // so a later run starts without the file.
            var intro = Path.Combine(Application.persistentDataPath, "intro");
            var player = Make<VideoPlayer>();
            Make<TempScript>().video = player;
            try
            {
                // The clip only appears after some frames, so the loop polls up to 1000 frames,
                // sleeping 2 ms between them.
                for (var n = 0; n < 1000 && player.clip == null; n++)
                {
                    EngineHost.Frame();
                    System.Threading.Thread.Sleep(2);
                }
                Assert.Equal("intro", player.clip.name);
                Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "season1_clips_v3")), File.ReadAllBytes(intro));
            }
            finally
            {
                File.Delete(intro);
            }
        }

        [Fact]
        public void UPersianExample_SetsTheRtlTextAndPrintsItsThreeForms()
        {
            var go = new GameObject("example");
            // The object is inactive while upText is set, so the example's enable-time code runs
            // only on SetActive(true), with its field already in place.
            go.SetActive(false);
            var text = go.AddComponent<RtlText>();
            Set(go.AddComponent<UPersianTextExample>(), "upText", text);
            go.SetActive(true);

            // Three log lines: the displayed text, the base text, then the displayed text again.
            // The displayed form differs from the base text.
            Assert.Equal(3, Log.Count);
            Assert.Equal(text.text, Log[0]);
            Assert.Equal(text.BaseText, Log[1]);
            Assert.Equal(text.text, Log[2]);
            Assert.NotEqual(text.BaseText, text.text);
        }

        [Fact]
        public void DisplayFps_ShowsFrameRateAndTime()
        {
            Make<DisplayFPS>();
            // Three seconds at a fixed 1/30 s step give 1000 / 30 = 33.3 ms per frame and 30
            // frames per second.
            EngineHost.Run(3, 1 / 30f);
            Assert.Equal(new[] { "33.3 MS", "30 FPS" }, GUI.Labels);
        }

        [Fact]
        public void Pointer_FollowsAHeldDrag_ReturnsUnlessItRestsOnYesOrNo()
        {
            // The pointer starts at (100, 250).
            var pointer = Make("pointer", typeof(RectTransform), typeof(Pointer)).GetComponent<Pointer>();
            pointer.transform.position = new Vector3(100, 250);
            var yes = Make<BoxCollider2D>("yes");
            yes.tag = "yes";
            EngineHost.Frame();

            // With the button held, the pointer follows the mouse's x only. Its y stays at 250
            // even though the mouse is at 600.
            void Drag(float x)
            {
                pointer.Click();
                EngineHost.SetMouseButton(0, true);
                EngineHost.MousePosition = new Vector3(x, 600);
                EngineHost.Frame();
                Assert.Equal(new Vector3(x, 250), pointer.transform.position);
                pointer.UnClick();
                EngineHost.SetMouseButton(0, false);
            }

            // Released with no trigger, the pointer returns to x = 100 within 3 s.
            Drag(800);
            EngineHost.Run(3);
            Assert.Equal(100, pointer.transform.position.x, 0);

            Drag(900);
            // Resting on a collider tagged "yes" keeps the pointer at the dropped x of 900.
            pointer.SendMessage("OnTriggerStay2D", yes);
            EngineHost.Run(3);
            Assert.Equal(900, pointer.transform.position.x, 0);
        }
    }
}

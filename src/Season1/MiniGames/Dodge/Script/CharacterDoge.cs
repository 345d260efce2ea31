/*
 * Moves a character between lanes along the z axis when GoUp or GoDown is called, and eases it
 * toward the chosen lane each frame once StartGame is true. Each lane change plays a one-shot skip
 * animation. It then goes back to a looping walk unless a cutscene is running. It also shifts the
 * sorting order of the character mesh and a bird sprite, so the bird is always drawn one step
 * above the character.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;
using Season1.MiniGames.Bicycle.Script;
using Spine.Unity;

namespace Season1.MiniGames.Dodge.Script
{
    public class CharacterDoge : MonoBehaviour, IDodge
    {
        [SerializeField] private Transform character;
        [SerializeField] private Transform[] points;
        /// <summary>
        /// Index into points for the current lane; it starts at 1, so points needs at least two
        /// entries.
        /// </summary>
        private int pointIndex = 1;
        [SerializeField] private float speed;
        private TouchManager touchManager;
        /// <summary>
        /// Sorting order for the mesh, with the bird sprite at this value plus one; GoUp raises it
        /// and GoDown lowers it.
        /// </summary>
        private int layer = -1;
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        private MeshRenderer meshRenderer;
        /// <summary>
        /// Keeps the current x and y and takes only z from the chosen point, so a lane change moves
        /// the character along z alone.
        /// </summary>
        private Vector3 TargetToDoge => new Vector3(character.position.x, character.position.y, points[pointIndex].position.z);
        [SerializeField] private SpriteRenderer birdSprite;
        public bool StartGame { get; set; }
        private void Start()
        {
            touchManager = GetComponent<TouchManager>();
            meshRenderer = skeletonAnimation.gameObject.GetComponent<MeshRenderer>();
            ChangeLayer(layer);
        }
        private void Update()
        {
            DogePlayer();
        }
        private void DogePlayer()
        {
            if (StartGame)
            {
                // Lerping by deltaTime times speed eases the approach: with speed 5 at 60 fps the
                // character covers about 8% of the remaining gap each frame.
                character.position = Vector3.Lerp(character.position, TargetToDoge,Time.deltaTime * speed) ;
            }
        }
        public void GoUp()
        {
            if (!StartGame)
            {
                return;
            }
            // Going up decrements pointIndex, so it stops at index 0; GoDown stops at the last
            // point.
            if (pointIndex > 0)
            {
                StartCoroutine(Doge(-1));
                layer++;
                ChangeLayer(layer);
            }
        }
        public void GoDown()
        {
            if (!StartGame) 
            {
                return;
            }
            if (pointIndex < points.Length - 1)
            {
                StartCoroutine(Doge(1)); 
                layer--;
                ChangeLayer(layer);
            }
        }
        private IEnumerator Doge(int index)
        {
            pointIndex += index;
            skeletonAnimation.loop = false;
            skeletonAnimation.AnimationName = "walk_skip";
            // The two waits add up to 0.6 s before the looping walk comes back.
            yield return Yielding.Get(0.1f);
            yield return Yielding.Get(0.5f);
            skeletonAnimation.loop = true;
            // Looping is turned back on even during a cutscene; only the walk animation is left
            // unset.
            if (GameStatusData.Instance.StatusOfGame!=GameStatus.InCutScene)
            {
                skeletonAnimation.AnimationName = "walk_Wind_nest";
            }
        }
        private void ChangeLayer(int index)
        {
            meshRenderer.sortingOrder = index;
            birdSprite.sortingOrder = index + 1;
        }
    }
}

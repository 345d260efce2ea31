/*
 * Builds a square grid of picture pieces, gives each piece its slice of one image, then shuffles
 * the slices by swapping them between random pieces until the board is no longer solved.
 * SetupBoard must run before RandomizeImages, because the shuffle reads each piece's current image
 * offset and hands it to another piece. The selection field holds one piece that other code reads
 * and sets through GetSelection and SetSelection. The HUD check event only reports completion once
 * GameIsDone has been set from outside.
 */
using ZalvaFen.Hud;
using UnityEngine;

namespace MiniGames.Turbine.Script
{
    public class TuLevelManager : MonoBehaviour
    {
        public int puzzleSize;
        public GameObject puzzlePiece;
        /// <summary>
        /// Number of random pair swaps in one shuffle round; the whole round is repeated if it
        /// leaves the board solved.
        /// </summary>
        public int randomPasses = 12;

        private TuPuzzleSelection[,] myPuzzle;
        private TuPuzzleSelection selection;

        [HideInInspector] private bool gameIsDone;
        public bool GameIsDone
        {
            get => gameIsDone;
            set => gameIsDone = value;
        }
        
        private void Awake()
        {
            MiniGameHudController.Instance.checkEvent += CheckGameIsDone;
        }

        private void Start()
        {
            myPuzzle = new TuPuzzleSelection[puzzleSize, puzzleSize];

            for (var i = 0; i < puzzleSize; i++)
            {
                for (var j = 0; j < puzzleSize; j++)
                {
                    // Piece (i, j) is placed at i/N and j/N of this object's local position; with
                    // puzzleSize 4 and a local x of 8, column 2 sits at x 4.
                    var newPiece = Instantiate(puzzlePiece, new Vector2(i * transform.localPosition.x / puzzleSize, j * transform.localPosition.y / puzzleSize), Quaternion.identity);
                    newPiece.transform.SetParent(this.transform);
                    myPuzzle[i, j] = newPiece.GetComponent<TuPuzzleSelection>();
                    myPuzzle[i, j].CreatPuzzlePics(puzzleSize);
                }
            }

            SetupBoard();
            RandomizeImages();
        }

        private void RandomizeImages()
        {
            var randPos = new Vector2Int[2];
            var offsets = new Vector2[2];

            // Swapping two offsets keeps every slice on the board exactly once, and a pair may
            // pick the same cell, which changes nothing. The loop reruns until CheckBoard finds at
            // least one piece out of place.
            do
            {
                for (var i = 0; i < randomPasses; i++)
                {
                    randPos[0].x = Random.Range(0, puzzleSize);
                    randPos[0].y = Random.Range(0, puzzleSize);
                    randPos[1].x = Random.Range(0, puzzleSize);
                    randPos[1].y = Random.Range(0, puzzleSize);

                    offsets[0] = myPuzzle[randPos[0].x, randPos[0].y].GetImageOffset();
                    offsets[1] = myPuzzle[randPos[1].x, randPos[1].y].GetImageOffset();

                    myPuzzle[randPos[0].x, randPos[0].y].AssignMyImage(offsets[1]);
                    myPuzzle[randPos[1].x, randPos[1].y].AssignMyImage(offsets[0]);
                }
            } while (CheckBoard() == true);
        }

        private void SetupBoard()
        {
            var size = new Vector2(1.0f / puzzleSize, 1.0f / puzzleSize);

            for (var i = 0; i < puzzleSize; i++)
            {
                for (var j = 0; j < puzzleSize; j++)
                {
                    // Each piece shows a 1/N by 1/N window of the image; for puzzleSize 3, piece
                    // (2, 1) gets offset (0.667, 0.333).
                    var offset = new Vector2(i * (1.0f / puzzleSize), j * (1.0f / puzzleSize));
                    myPuzzle[i, j].AssignImage(size, offset);
                }
            }
        }

        public TuPuzzleSelection GetSelection()
        {
            return selection;
        }

        public void SetSelection(TuPuzzleSelection select)
        {
            selection = select;
        }

        public bool CheckBoard()
        {
            for (var i = 0; i < puzzleSize; i++)
            {
                for (var j = 0; j < puzzleSize; j++)
                {
                    // Stops at the first piece not in its true place, so the board counts as
                    // solved only when every piece passes.
                    if (myPuzzle[i, j].CheckTruePlace() == false)
                        return false;
                }
            }
            return true;
        }
        
        private void CheckGameIsDone()
        {
            if (gameIsDone) print("GAME IS DONE");
        }
            
    }
}

/*
 * Holds the data of each cell in the pipe puzzle. TileContent carries one tile entry parsed from
 * the level JSON. MiniGamePlumberPipeScript is the spawned tile: it reports clicks to the ground
 * script's singleton with its stored cell, and on Start it derives its four open-gate flags and
 * sprite rotation from tileType and rotateNumber. The ground script reads those flags when
 * flooding water and rewrites x and y whenever tiles swap.
 */
using UnityEngine;

namespace Season1.MiniGames.Obnezo2Plumper.Scripts
{
    public class TileContent
    {
        public readonly int type;
        public readonly int x;
        public readonly int y;
        public readonly int rotateState;

        public TileContent(int type, int x, int y, int rotateState)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.rotateState = rotateState;
        }
    }

    public class MiniGamePlumberPipeScript : MonoBehaviour
    {
        /// <summary>
        /// Types 1 to 4 get their gates set in code; any other type keeps the gate flags serialized
        /// on its prefab. The ground script treats types 5 and 6 specially when moving tiles.
        /// </summary>
        public int tileType;
        public bool hasOpenGateInUp;
        public bool hasOpenGateInRight;
        public bool hasOpenGateInDown;
        public bool hasOpenGateInLeft;
        /// <summary>
        /// Number of quarter turns clockwise. Only its value modulo 4 matters.
        /// </summary>
        public int rotateNumber;
        /// <summary>
        /// Grid cell, kept in step with the ground script's array by LoadPlumberLevel and
        /// TileWantMove.
        /// </summary>
        public int x;
        public int y;
        private AudioSource audioSourceComponent;

        private void Start()
        {
            SetTileType(tileType);
            audioSourceComponent = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Needs a collider on the object to fire. The tile only reports its cell; the ground
        /// script decides whether it moves.
        /// </summary>
        private void OnMouseDown()
        {
            MiniGamePlumberGroundScript.instance.TileWantMove(x, y);
        }

        public void OnMoved()
        {
            // A tile without an AudioSource moves silently.
            if (audioSourceComponent != null)
            {
                audioSourceComponent.Play();
            }
        }

        /// <summary>
        /// Sets the unrotated gates for the type, then lets FixOpenGates apply the rotation. The
        /// first step only matters when FixOpenGates finds no matching state.
        /// </summary>
        private void SetTileType(int type)
        {
            tileType = type;
            switch (type)
            {
                case 1:
                    hasOpenGateInUp = true;
                    hasOpenGateInRight = false;
                    hasOpenGateInDown = true;
                    hasOpenGateInLeft = false;
                    break;
                case 2:
                    hasOpenGateInUp = false;
                    hasOpenGateInRight = true;
                    hasOpenGateInDown = true;
                    hasOpenGateInLeft = false;
                    break;
                case 3:
                    hasOpenGateInUp = true;
                    hasOpenGateInRight = true;
                    hasOpenGateInDown = true;
                    hasOpenGateInLeft = false;
                    break;
                case 4:
                    hasOpenGateInUp = true;
                    hasOpenGateInRight = true;
                    hasOpenGateInDown = true;
                    hasOpenGateInLeft = true;
                    break;
            }

            FixOpenGates();
        }

        private void FixOpenGates()
        {
            // Each step turns the sprite 90° clockwise (negative z) and shifts every gate one side
            // clockwise; for example, type 2, open right and down, becomes open down and left at
            // state 1. A negative rotateNumber gives a negative remainder in C#, so no state
            // matches and the unrotated gates from SetTileType stay.
            int state = rotateNumber % 4;
            switch (tileType)
            {
                // Straight pipe. States 0 and 2 both run up and down; states 1 and 3 run left and
                // right.
                case 1:
                    switch (state)
                    {
                        case 0:
                            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = false;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = false;
                            break;
                        case 1:
                            transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                            hasOpenGateInUp = false;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = false;
                            hasOpenGateInLeft = true;
                            break;
                        case 2:
                            transform.rotation = Quaternion.Euler(0f, 0f, -180f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = false;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = false;
                            break;
                        case 3:
                            transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                            hasOpenGateInUp = false;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = false;
                            hasOpenGateInLeft = true;
                            break;
                    }

                    break;
                case 2:

                    switch (state)
                    {
                        case 0:
                            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                            hasOpenGateInUp = false;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = false;
                            break;
                        case 1:
                            transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                            hasOpenGateInUp = false;
                            hasOpenGateInRight = false;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = true;
                            break;
                        case 2:
                            transform.rotation = Quaternion.Euler(0f, 0f, -180f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = false;
                            hasOpenGateInDown = false;
                            hasOpenGateInLeft = true;
                            break;
                        case 3:
                            transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = false;
                            hasOpenGateInLeft = false;
                            break;
                    }

                    break;
                // Three-way pipe. The closed side is left at state 0, then up, right and down at
                // states 1 to 3.
                case 3:
                    switch (state)
                    {
                        case 0:
                            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = false;
                            break;
                        case 1:
                            transform.rotation = Quaternion.Euler(0f, 0f, -90f);
                            hasOpenGateInUp = false;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = true;
                            break;
                        case 2:
                            transform.rotation = Quaternion.Euler(0f, 0f, -180f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = false;
                            hasOpenGateInDown = true;
                            hasOpenGateInLeft = true;
                            break;
                        case 3:
                            transform.rotation = Quaternion.Euler(0f, 0f, -270f);
                            hasOpenGateInUp = true;
                            hasOpenGateInRight = true;
                            hasOpenGateInDown = false;
                            hasOpenGateInLeft = true;
                            break;
                    }

                    break;
                // The four-way pipe is open on every side, so no rotation is applied.
                case 4:
                    hasOpenGateInUp = true;
                    hasOpenGateInRight = true;
                    hasOpenGateInDown = true;
                    hasOpenGateInLeft = true;
                    break;
            }
        }
    }
}

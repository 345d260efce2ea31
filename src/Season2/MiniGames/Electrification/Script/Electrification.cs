/*
 * Propagates power across one puzzle grid addressed as grids[x].grids[y]. Awake stores each tile's
 * coordinates. Refresh calls Reset on each tile, clears the visited set and starts every
 * PowerSource, last to first. ChangeState moves a signal one cell in direction 0 (+y), 1 (+x), 2
 * (-y) or 3 (-x), and SetStatus hands it to an ElectricLine or a Light. When every light is on
 * after a refresh, LevelManager.GotoNextLevel is called once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class Electrification : MonoBehaviour
    {
        public static Electrification instance;

        [Foldout("Grids", true)]
        public Grids[] grids;
        [Foldout("Power Source", true)]
        public PowerSource[] powerSources;
        [Foldout("Lights", true)]
        public Light[] lights;

        private bool isGoNextLevel;
        /// <summary>
        /// Visited (x, y, direction, voltage) entries, cleared on each Refresh so loops of lines
        /// stop after one pass.
        /// </summary>
        private readonly HashSet<(int, int, int, int)> reached = new HashSet<(int, int, int, int)>();

        [System.Serializable]
        public class Grids
        {
            public ElectricTile[] grids;
        }
        private void Awake()
        {
            instance = this;
            SetGridXy();
        }
        private void Start()
        {
            Refresh();
        }
        public void ChangeState(int x, int y, int state, int voltage)
        {
            switch (state)
            {
                case 0:
                    // Every column is bounded by the first column's length.
                    if (y + 1 < grids[0].grids.Length)
                    {
                        SetStatus(x, y + 1, state, voltage);
                    }
                    break;
                case 1:
                    if (x + 1 < grids.Length)
                    {
                        SetStatus(x + 1, y, state, voltage);
                    }
                    break;
                case 2:
                    if (y - 1 >= 0)
                    {
                        SetStatus(x, y - 1, state, voltage);
                    }
                    break;
                case 3:
                    if (x - 1 >= 0)
                    {
                        SetStatus(x - 1, y, state, voltage);
                    }
                    break;
            }

        }
        void SetStatus(int x, int y, int state, int voltage)
        {
            // A repeated entry is dropped before the tile type is even read.
            if (!reached.Add((x, y, state, voltage))) return;
            // Tile types other than Line and Light end the signal.
            switch (grids[x].grids[y].tileType)
            {
                case TileType.Line:
                    CheckLine(x, y, state, voltage);
                    break;
                case TileType.Light:
                    CheckLight(x, y, state, voltage);
                    break;
            }
        }
        void SetGridXy()
        {
            for (int i = 0; i < grids.Length; i++)
            {
                for (int j = 0; j < grids[i].grids.Length; j++)
                {
                    grids[i].grids[j].x = i;
                    grids[i].grids[j].y = j;
                }
            }
        }
        void StartPowerSource()
        {
            for (int i = powerSources.Length - 1; i > -1; i--)
            {
                powerSources[i].StartPower();
            }
        }
        public void Refresh()
        {
            for (int i = 0; i < grids.Length; i++)
            {
                for (int j = 0; j < grids[i].grids.Length; j++)
                {
                    grids[i].grids[j].Reset();
                }
            }
            reached.Clear();
            StartPowerSource();
            // isGoNextLevel makes the level change request happen only once for this grid.
            if (!isGoNextLevel && IsLevelDone)
            {
                LevelManager.instance.GotoNextLevel();
                isGoNextLevel = true;
            }
        }
        void CheckLine(int x, int y, int state, int voltage)
        {
            grids[x].grids[y].GetComponent<ElectricLine>().CheckConnection(state, voltage);
        }
        void CheckLight(int x, int y, int state, int voltage)
        {
            // The tile at this cell must carry a Light component for the call to succeed.
            grids[x].grids[y].GetComponent<Light>().CheckOn(state, voltage);
        }

        bool IsLevelDone
        {
            get
            {
                for (int i = 0; i < lights.Length; i++)
                {
                    if (!lights[i].isLightOn)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}

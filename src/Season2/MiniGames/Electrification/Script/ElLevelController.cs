/*
 * Holds one electrification puzzle grid and propagates power through it. Tiles are addressed as
 * grids[x].grids[y], and Awake writes those coordinates back into each tile. Refresh switches
 * lights off, clears the visited set and lets every power source push a signal through
 * ChangeState. ChangeState steps one cell in direction 0 (+y), 1 (+x), 2 (-y) or 3 (-x). SetStatus
 * then hands the signal to a line, which re-emits it through its other sides, or to a light, which
 * checks colour and facing. If every light is on afterwards, ElLevelManager is asked once to
 * advance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class ElLevelController : MonoBehaviour
    {
        public enum ColorLight
        {
            Red = 1,
            Green = 2,
            Blue = 3
        }

        [System.Serializable]
        public class Grids
        {
            public ElTile[] grids;
        }

        public static ElLevelController Instance;

        [Foldout("Grids", true)]
        public Grids[] grids;

        [Foldout("Power Source", true)]
        public ElPowerSource[] powerSources;

        [Foldout("Lights", true)]
        public ElLight[] lights;

        private bool isGoNextLevel;
        /// <summary>
        /// Entries are (x, y, direction, voltage); each is processed once per Refresh, which stops
        /// connected lines from feeding each other forever.
        /// </summary>
        private readonly HashSet<(int, int, int, int)> reached = new HashSet<(int, int, int, int)>();

        private void Awake()
        {
            Instance = this;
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
                    // The upper bound comes from the first column's length, so all columns are
                    // treated as the same height.
                    if (y + 1 < grids[0].grids.Length)
                    {
                        SetStatus(x, y + 1, state, voltage);
                    }
                    break;
                case 1:
                    // Example: ChangeState(2, 3, 1, v) calls SetStatus(3, 3, 1, v) only when at
                    // least four columns exist.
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

        private void SetStatus(int x, int y, int state, int voltage)
        {
            // HashSet.Add returns false for an entry already seen in this refresh.
            if (!reached.Add((x, y, state, voltage))) return;
            // Empty and Power tiles absorb the signal; only lines and lights continue it.
            switch (grids[x].grids[y].tileType)
            {
                case ElTile.TileType.ConnectorLine:
                    CheckLine(x, y, state, voltage);
                    break;
                case ElTile.TileType.Light:
                    CheckLight(x, y, state, voltage);
                    break;
            }
        }

        private void SetGridXy()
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

        private void StartPowerSource()
        {
            for (int i = 0; i < powerSources.Length; i++)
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
                    grids[i].grids[j].ResetLights();
                }
            }
            reached.Clear();
            StartPowerSource();
            // isGoNextLevel keeps later clicks or refreshes from requesting another level change.
            if (!isGoNextLevel && IsLevelDone)
            {
                ElLevelManager.Instance.GotoNextLevel();
                isGoNextLevel = true;
            }
        }

        private void CheckLine(int x, int y, int state, int voltage)
        {
            // A ConnectorLine tile must also carry an ElLine component.
            grids[x].grids[y].GetComponent<ElLine>().CheckConnection(state, voltage);
        }

        private void CheckLight(int x, int y, int state, int voltage)
        {
            grids[x].grids[y].GetComponent<ElLight>().CheckOn(state, voltage);
        }

        /// <summary>
        /// True when every listed light is on, including when the list is empty; ElTile also reads
        /// it to block rotation after a win.
        /// </summary>
        public bool IsLevelDone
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

/*
 * Connector tile. Each Connection lists sides, in the unrotated frame, that are joined inside the
 * tile. CheckConnection converts the incoming travel direction into the entry side. It then asks
 * each connection whether that side is one of its own after the tile's rotation is added. For each
 * match, it sends the signal out through every other side of that connection via
 * ElLevelController.ChangeState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class ElLine : ElTile
    {
        [System.Serializable]
        public class Connection
        {
            public int[] tileConnections;

            private List<int> result;

            private int state;
            public List<int> GetConnection(int status, int myState)
            {
                state = -1;
                // Scanning backward leaves state at the lowest matching index; no match keeps -1
                // and yields null.
                for (int i = tileConnections.Length - 1; i > -1; i--)
                {
                    if (status == (tileConnections[i] + myState) % 4)
                    {
                        state = i;
                    }
                }
                result = new List<int>();
                result.AddRange(tileConnections);
                if (state == -1)
                {
                    return null;
                }
                for (int i = result.Count - 1; i > -1; i--)
                {
                    // Rotates every side by the tile's quarter turns, e.g. {0, 2} with myState 1
                    // becomes {1, 3}.
                    result[i] = (result[i] + myState) % 4;
                }
                // Removes the entry side so the signal only leaves through the others, e.g.
                // entering at 3 leaves [1].
                result.RemoveAt(state);
                return result;
            }
        }

        public Connection[] connections;

        public void CheckConnection(int status, int voltage)
        {
            importVoltage = voltage;
            // Travel direction becomes entry side: a signal moving up (0) enters through the
            // bottom (2).
            status = (status + 2) % 4;
            for (int i = connections.Length - 1; i > -1; i--)
            {
                List<int> list = connections[i].GetConnection(status, rotateNumber);
                if (list == null)
                {
                    continue;
                }
                for (int j = list.Count - 1; j > -1; j--)
                {
                    ElLevelController.Instance.ChangeState(x, y, list[j], voltage);
                }
            }
        }
    }
}

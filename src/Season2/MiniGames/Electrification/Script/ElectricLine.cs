/*
 * A wire tile that passes power on. Given the side power arrives from, it finds each connection
 * group that includes the facing side under the tile's current rotation, and sends the voltage out
 * through that group's other sides. Sides are numbered 0 to 3, and rotation adds to them modulo 4.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class ElectricLine : ElectricTile
    {
        [Serializable]
        public class Connections
        {
            public int[] tileConnections;
            private List<int> result;
            private int state;

            public List<int> GetConnection(int status, int myState)
            {
                state = -1;
                for (var j = tileConnections.Length - 1; j > -1; j--)
                {
                    // The loop runs downward, so the lowest matching index wins; for example,
                    // tileConnections {0, 2} with myState 1 become sides {1, 3}, and status 3
                    // matches index 1.
                    if (status == (tileConnections[j] + myState) % 4)
                        state = j;
                }

                result = new List<int>();
                result.AddRange(tileConnections);

                if (state == -1)
                    return null;
                for (var l = result.Count - 1; l > -1; l--)
                {
                    result[l] = (result[l] + myState) % 4;
                }

                // Removes the entry side, so the example above returns {1}.
                result.RemoveAt(state);

                return result;
            }
        }


        public Connections[] connections;

        public void CheckConnection(int status, int voltage)
        {
            #region data save

            importVoltage = voltage;

            #endregion

            // Turns the direction power travels into the side of this tile it enters by, so 0
            // becomes 2 and 3 becomes 1.
            status = (status + 2) % 4;
            for (var i = connections.Length - 1; i > -1; i--)
            {
                var checkStatus = connections[i].GetConnection(status, rotateNumber);
                if (checkStatus == null) continue;
                for (var j = checkStatus.Count - 1; j > -1; j--)
                {
                    Electrification.instance.ChangeState(x, y, checkStatus[j], voltage);
                }
            }
        }
    }
}

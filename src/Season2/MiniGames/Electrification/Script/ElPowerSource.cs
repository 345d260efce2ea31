/*
 * Power tile that, on each StartPower from ElLevelController.Refresh, emits its colour number as
 * voltage in every listed direction.
 */
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class ElPowerSource : ElTile
    {
        public ElLevelController.ColorLight voltage;

        private int intVoltage;

        public int[] connections;

        private void Awake()
        {
            intVoltage = (int)voltage;
        }

        public void StartPower()
        {
            for (int i = connections.Length - 1; i > -1; i--)
            {
                // Direction is the listed side plus rotateNumber plus currentState, modulo 4, e.g.
                // side 0, rotation 1, state 0 gives 1 (right).
                ElLevelController.Instance.ChangeState(x, y, (connections[i] + this.rotateNumber + this.currentState) % 4, intVoltage);
            }
        }
    }
}

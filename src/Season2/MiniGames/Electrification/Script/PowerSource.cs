/*
 * Power tile that, on each StartPower from Electrification.Refresh, emits its colour number as
 * voltage in each listed direction.
 */
namespace Season2.MiniGames.Electrification.Script
{
    public class PowerSource : ElectricTile
    {
        public ColorLight voltage;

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
                // 3 + 1 + 0 gives 0 (up).
                Electrification.instance
                    .ChangeState(x, y,
                                 (connections[i] + this.rotateNumber + this.currentState) % 4,
                                 intVoltage);
            }
        }
    }
}

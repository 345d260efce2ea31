/*
 * Tile that switches its light on when a signal of equal voltage arrives through the side it
 * faces. CheckOn never switches it off.
 */
namespace Season2.MiniGames.Electrification.Script
{
    public class Light : ElectricTile
    {
        public ColorLight color;

        private int intColor;
        private void Awake()
        {
            intColor = (int)color;
        }

        public void CheckOn(int state, int voltage)
        {
            if (intColor != voltage)
            {
                return;
            }
            // Entry side is (state+2)%4, e.g. a signal moving left (3) enters on the right (1).
            if ((state + 2) % 4 == this.rotateNumber)
            {
                TurnLightOn(true);
            }
        }

    }
}

/*
 * Holds a serializable pairing of an action name with a speed, which defaults to 1.
 */
using System;

namespace ZalvaFen.Character
{
    public static class Season2Movement
    {
        [Serializable]
        public class ManualMovement
        {
            public string actionName;
            public float speed = 1;
        }
    }
}

/*
 * Base tile of the power puzzle: a click turns it a quarter turn clockwise and asks the puzzle to
 * recompute power, and subclasses switch the optional light.
 */
using System;
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ElectricTile : MonoBehaviour
    {
        [SerializeField] protected int rotateNumber;
        public int importVoltage;
        public int currentState;
        public GameObject lightOn;
        public bool isLightOn;

        public TileDirection tileDirection;
        public TileType tileType;

        public int x;
        public int y;

        private void OnMouseDown()
        {
            // rotateNumber cycles from 0 to 3, giving z angles of 0, -90, -180 and -270.
            rotateNumber = (rotateNumber + 1) % 4;
            transform.eulerAngles = new Vector3(0, 0, -90 * rotateNumber);

            // This is a direct cast, so the enum's values 0 to 3 stand for the four rotations.
            tileDirection = (TileDirection) rotateNumber;
            Electrification.instance.Refresh();
        }

        protected void TurnLightOn(bool state)
        {
            // Without a light object, isLightOn also stays unchanged.
            if (lightOn == null) return;
            lightOn.SetActive(state);
            isLightOn = state;
        }

        /// <summary>
        /// Unity also calls Reset in the editor when the component is added or reset.
        /// </summary>
        public void Reset()
        {
            TurnLightOn(false);
        }

        [Serializable]
        public class Connection
        {
            public TileDirection[] tileConnections;
        }
    }
}

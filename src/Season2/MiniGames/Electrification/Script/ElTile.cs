/*
 * Base grid tile for the electrification puzzle. Start copies tileDirection into rotateNumber,
 * which lines, lights and power sources read as the tile's quarter-turn count. A click rotates the
 * tile a quarter turn clockwise, updates rotateNumber and tileDirection, and reruns
 * ElLevelController.Refresh so the whole circuit is recomputed. It then plays a click sound.
 * Clicks are ignored once the level is done.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Season2.MiniGames.Electrification.Script
{
    /// <summary>
    /// OnMouseDown only fires on objects with a collider.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class ElTile : MonoBehaviour
    {
        public enum TileDirection
        {
            Up,
            Right,
            Down,
            Left
        }

        public enum TileType
        {
            Empty,
            ConnectorLine,
            Power,
            Light
        }

        [System.Serializable]
        public class ConnectorDirection
        {
            public TileDirection[] tileConnections;
        }

        protected int rotateNumber;
        public int importVoltage;
        public int currentState;
        public GameObject lightOn;
        public bool isLightOn;
        public bool playSound;

        public TileDirection tileDirection;

        public TileType tileType;

        public int x;

        public int y;

        [SerializeField] private AudioClip clickSfx;
        [SerializeField] private AudioClip lightSfx;
        
        private void Start()
        {
            rotateNumber = (int)tileDirection;
        }

        void OnMouseDown()
        {
            if (ElLevelController.Instance.IsLevelDone) return;
            #region GetRotationInGame

            // Wraps 3 back to 0; the negative z angle turns the sprite clockwise, e.g. 1 gives
            // -90°.
            rotateNumber = (rotateNumber + 1) % 4;
            transform.eulerAngles = new Vector3(0, 0, -90 * rotateNumber);
            tileDirection = (TileDirection)rotateNumber;
            ElLevelController.Instance.Refresh();
            ElLevelManager.Instance.PlaySoundFx(clickSfx);

            #endregion
        }

        protected void TurnLightOn(bool state)
        {
            // Tiles without a lightOn object keep isLightOn unchanged.
            if (lightOn == null) return;
            lightOn.SetActive(state);
            isLightOn = state;
        }

        public void ResetLights()
        {
            TurnLightOn(false);
        }

        protected void PlaySound()
        {
            ElLevelManager.Instance.PlaySoundFx(lightSfx);
        }
    }
}

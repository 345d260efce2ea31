/*
 * Drives tile streaming. A New trigger asks Manager_Background for the next tile the first time
 * the player or an enemy reaches it. A Destroy trigger removes its own parent tile 15 seconds
 * after the player enters.
 */
using UnityEngine;
namespace Season1.MiniGames.Obnezo2Runner.Scripts.Manager.Environment
{
    public class Trigger_NextBackground : MonoBehaviour
    {
        public enum triggerType
        {
            New,
            Destroy
        }

        [SerializeField] private triggerType TriggerType;
        private bool disableTrigger;

        private void OnTriggerEnter2D(Collider2D col)
        {
            // ReSharper disable once ConvertIfStatementToSwitchStatement
            if (disableTrigger)
                return;

            if (TriggerType == triggerType.New)
            {
                if (col.tag.Equals("Player") || col.tag.Equals("Enemy"))
                {
                    DisabeTrigger();
                    // The offset is relative to this tile's parent. With NextBackgroundPosition x
                    // at 40 and the parent at x 120, the next tile spawns at x 160, with y and z
                    // taken as set.
                    Vector3 bgPosition = new Vector3
                        (
                            Manager_Background.Instance.NextBackgroundPosition.x + transform.parent.position.x, 
                            Manager_Background.Instance.NextBackgroundPosition.y, 
                            Manager_Background.Instance.NextBackgroundPosition.z
                        );

                    Manager_Background.Instance.InstantiateNextBackground(bgPosition);
                }
            }
            else
            {
                if (col.tag.Equals("Player"))
                    Destroy(transform.parent.gameObject, 15);
            
            }
        }
    
        public void EnableTrigger() 
        {
            disableTrigger = false;
        }

        public void DisabeTrigger()
        {
            disableTrigger = true;
        }
    }
}

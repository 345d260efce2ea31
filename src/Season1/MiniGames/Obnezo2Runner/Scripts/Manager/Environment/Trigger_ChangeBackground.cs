/*
 * Switches the visible background once when the player enters this trigger. The trigger then stays
 * off until EnableTrigger is called.
 */
using UnityEngine;


namespace Season1.MiniGames.Obnezo2Runner.Scripts.Manager.Environment
{
    public class Trigger_ChangeBackground : MonoBehaviour
    {
        private bool disableTrigger;
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (disableTrigger)
                return;
        
            if (col.tag.Equals("Player"))
            {
                // Disabled before the swap, so repeated Player contacts in the same pass do not
                // run ChangeBackground again.
                DisabeTrigger();
                Manager_Background.Instance.ChangeBackground();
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

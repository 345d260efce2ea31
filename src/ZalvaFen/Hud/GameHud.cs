/*
 * Holds references to the HUD's menus, fade screen, tablet and bag, plus two tablet flags, for
 * other code to use; its one method shows the tablet button.
 */
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class GameHud : MonoBehaviour
    {
        public HudMenuStatus hudMenuStatus;
        public FadeScreen fadeScreen;
        public TabletInteraction tabletInteraction;
        public Tablet tabletMenu;
        public Bag bag;

        public bool IsOnTabletRoot { get; set; } = true;
        public bool TabletIsOpen { get; set; }

        public void TurnOnUiTabletButton()
        {
            tabletInteraction.tabletButton.gameObject.SetActive(true);
        }
    }
}

/*
 * Shows its menu only for the tutorial whose index matches the requested item and hides it
 * otherwise. When nextAction is set, showing the menu also invokes NextAction.
 */
using UnityEngine;
using ZalvaFen.MissionAndItems;
using UnityEngine.Events;

namespace ZalvaFen.Tutorials
{
    public class Tutorial : MonoBehaviour,ITutorial
    {
        [SerializeField] private Transform menu;
        [SerializeField] private TutorialItems.CategoryData tutorialName;
        [SerializeField]private bool nextAction;
        public UnityAction NextAction { get; set; }

        public void SetItemActive(TutorialItems.MyItem item)
        {
            if (tutorialName.index == item.name.index)
            {
                EnableTutorial();
            }
            else
            {
                DisableTutorial();
            }
        }
        private void EnableTutorial()
        {
            menu.gameObject.SetActive(true);
            if (nextAction)
            {
                // NextAction is called directly, so when nextAction is true a handler must be
                // subscribed, as BicycleTutorial and TabletTutorial do in Start.
                NextAction();
            }
        }
        private void DisableTutorial()
        {
            menu.gameObject.SetActive(false);
        }
    }
}

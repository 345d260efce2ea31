/*
 * Declares a tutorial step with a settable follow-up action and item activation.
 */
using static ZalvaFen.MissionAndItems.TutorialItems;
using UnityEngine.Events;

namespace ZalvaFen.Tutorials
{
    internal interface ITutorial
    {
        UnityAction NextAction { get; set; }
        void SetItemActive(MyItem item);
    }
}

/*
 * Shared asset of delegates; invoking them passes an age, a name or a send request to
 * UserInformationManager's handlers.
 */
using UnityEngine;
using UnityEngine.Events;
namespace ZalvaFen.Managers
{
    [CreateAssetMenu(fileName = "UserInformationEvent", menuName = "Data/Manager/UserInformationEvent")]
    public class UserInformationEvent : ScriptableObject
    {
        public UnityAction<int> userAge;
        public UnityAction<string> userName;
        public UnityAction sendInformation;
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.MissionAndItems
{
    public class MissionControllerOnUi : MonoBehaviour
    {
        public Text text;

        public GameObject boxIcon;
        public GameObject checkIcon;

        //Add Mission on Tablet
        public void GetText(string newText)
        {
            text.text = newText;
            boxIcon.SetActive(true);
        }

        //Show Check Box complete Booth
        public void CheckBox()
        {
            checkIcon.SetActive(true);
        }

        //Activate CheckBox icon
        public void SetIconActiveStatus(bool state)
        {
            checkIcon.SetActive(state);
        }

        //Remove Mission on Tablet
        public void ClearText(string newText)
        {
            text.text = newText;
            boxIcon.SetActive(false);
        }
    }
}

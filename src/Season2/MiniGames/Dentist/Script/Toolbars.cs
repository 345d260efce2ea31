/*
 * Lets the player pick a tool from UI buttons and drags the selected tool object with the mouse.
 * GetToolIndex records the chosen id and sets the level manager's tool type. It also toggles the
 * tools and tints the buttons. Update moves each tool whose cached id matches.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Season2.MiniGames.Dentist.Script
{
    public class Toolbars : MonoBehaviour
    {
        public GameObject[] tools;
        [HideInInspector]
        public int[] toolIndex;
        public Button[] toolsBtn;
        readonly Vector3 mouseOffset = new Vector3(0, 0, 10);
        Camera myCamera;
        int index;

        Vector3 MousePosition
        {
            get
            {
                return myCamera.ScreenToWorldPoint(Input.mousePosition);
            }
        }
        void Start()
        {
            myCamera = Camera.main;
            
            toolIndex = new int[tools.Length];
            for(int i = 0;i < tools.Length; i++)
            {
                toolIndex[i] = tools[i].GetComponent<Tools>().toolIndex;
            }
        }

        void Update()
        {
            for(int i = 0; i < toolIndex.Length; i++)
            {
                if(toolIndex[i] == index)
                {
                    // Mouse world points land on the camera's z, so the offset shifts the tool 10
                    // units along z; index starts at 0, so tool id 0 follows before any press.
                    tools[i].transform.position = MousePosition + mouseOffset;
                }
            }
        }

        public void GetToolIndex(int toolsIndex)
        {
            index = toolsIndex;
            // The cast needs tool ids to equal ToolsType values; the loop runs over toolsBtn, so
            // tools needs at least as many entries.
            DentistLevelManager.instance.toolType = (ToolsType)toolsIndex;
            for (int i = 0; i < toolsBtn.Length; i++)
            {
                if (tools[i].GetComponent<Tools>().toolIndex == index)
                {
                    tools[i].SetActive(true);
                    toolsBtn[i].image.color = new Color(1, 1, 1, 0.5f);
                }
                else
                {
                    tools[i].SetActive(false);
                    toolsBtn[i].image.color = new Color(1, 1, 1, 1);
                }
            }
        }
    }
}

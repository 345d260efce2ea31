/*
 * Tool picker. Start copies each DeTool's toolIndex into a parallel array and sets
 * DeGameStep.ToolIsBack so the first pick is accepted. UI buttons call GetToolIndex, which ignores
 * picks while a tool is still flying back. Otherwise it stores the index, sets
 * DeLevelManager.toolType, shows the matching tool with a 1.3× button and hides the rest, then
 * calls DeGameStep.strokeAction. Update pins the selected tool to the mouse unless it is
 * returning.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeToolbars : MonoBehaviour
    {
        public DeTool[] tools;
        [HideInInspector]
        public int[] toolIndex;
        public Button[] toolsBtn;
        
        /// <summary>
        /// ScreenToWorldPoint with the mouse's zero depth lands on the camera's plane, so the tool
        /// is pushed 10 units along z.
        /// </summary>
        private readonly Vector3 mouseOffset = new Vector3(0, 0, 10);
        private Camera myCamera;
        /// <summary>
        /// Starts at 0, so a tool whose toolIndex is 0 follows the mouse before any button is
        /// pressed.
        /// </summary>
        private int index;

        private Vector3 MousePosition => myCamera.ScreenToWorldPoint(Input.mousePosition);
        
        private void Start()
        {
            myCamera = Camera.main;
            toolIndex = new int[tools.Length];
            for (var i = 0; i < tools.Length; i++)
            {
                toolIndex[i] = tools[i].GetComponent<DeTool>().toolIndex;
            }

            DeGameStep.Instance.ToolIsBack = true;
        }

        private void Update()
        {
            for (var i = 0; i < toolIndex.Length; i++)
            {
                // Any tool sharing the selected index is moved, but a tool that is flying back to
                // the UI is left alone.
                if (toolIndex[i] == index && !tools[i].backToUi)
                {
                    tools[i].transform.position = MousePosition + mouseOffset;
                }

            }
            
        }

        public void GetToolIndex(int toolsIndex)
        {
            if (!DeGameStep.Instance.ToolIsBack) return;
            index = toolsIndex;
            // The int maps onto ToolsType by position, e.g. 2 becomes Oil and 4 becomes
            // ToothBrash.
            DeLevelManager.instance.toolType = (DeLevelManager.ToolsType)toolsIndex;
            // tools and toolsBtn are indexed with the same i, so the two arrays must line up and
            // tools must be at least as long as toolsBtn.
            for (var i = 0; i < toolsBtn.Length; i++)
            {
                if (tools[i].toolIndex == toolsIndex)
                {
                    tools[i].gameObject.SetActive(true);
                    toolsBtn[i].transform.localScale= new Vector3(1.3f,1.3f,1.3f);
                }
                else
                {
                    tools[i].gameObject.SetActive(false);
                    toolsBtn[i].image.color = new Color(1, 1, 1, 1);
                    toolsBtn[i].transform.localScale= new Vector3(1f,1f,1f);
                }
            }
            DeGameStep.Instance.strokeAction();
        }
    }
}

/*
 * Sequences the dentist mini-game by walking stepIndex, which maps each step to a tool button;
 * only the current step's button is interactable. Teeth register as dirty through InitTooth, move
 * to AffectedTeeth through RemoveFromList and leave it through InitClean, and emptying either list
 * advances CurrentIndex. With the default order 0,3,1,3,2,3,2, step 1 enables button 3 and flags
 * tool 0 to return to the UI.
 */
using System.Collections.Generic;
using ZalvaFen;
using Season2.MiniGames.Dentist.Script;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DeGameStep : MonoBehaviourSingleton<DeGameStep>
{
    [SerializeField] private Button[] Buttons;
    [SerializeField] private int[] stepIndex = new [] { 0, 3, 1, 3, 2, 3, 2 };
    [SerializeField] List<DeTooth> DirtyTeeth;
    [SerializeField] private DeTool[] deTools;

    public List<DeTooth> AffectedTeeth;
    public int CurrentIndex { get; private set; }
    public int ToothIndex { get; private set; }
    public bool ToolIsBack { get; set; }

    public UnityAction initTooth;
    public UnityAction strokeAction;

    private void Start()
    {
        CurrentIndex = 0;
        ToothIndex = 0;
        ShowToolsButton();
    }

    /// <summary>
    /// Reads the previous step's button, so it is valid only once CurrentIndex is above 0.
    /// </summary>
    public Vector3 UiPositionInWorld
    {
        get
        {
            return Buttons[stepIndex[CurrentIndex - 1]].GetComponent<RectTransform>().TransformPoint(transform.position);
        }
    }
     
    public void InitTooth(DeTooth _tooth)
    {
        DirtyTeeth.Add(_tooth);
    }
    
    public void InitClean(DeTooth _tooth)
    {
        AffectedTeeth.Remove(_tooth);
        if (AffectedTeeth.Count<=0)
        {
            // This path also advances ToothIndex and calls initTooth, which must be assigned
            // before the last affected tooth is cleaned.
            CurrentIndex++;
            ToothIndex++;
            initTooth();
            ShowToolsButton();
        }
    }

    private void ShowToolsButton()
    {
        for (var i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].interactable = false;
        }

        // After the final step no button is enabled, which leaves every tool disabled.
        if (CurrentIndex < stepIndex.Length)
        {
            Buttons[stepIndex[CurrentIndex]].interactable = true;
            Buttons[stepIndex[CurrentIndex]].GetComponent<Animator>().Play("ShowButton");
            deTools[stepIndex[CurrentIndex]].transform.localScale = deTools[stepIndex[CurrentIndex]].currentScale;
        }

        if (CurrentIndex>0)
        {
            deTools[stepIndex[CurrentIndex - 1]].backToUi = true;
        }
    }

    public void RemoveFromList(DeTooth _tooth)
    {
        DirtyTeeth.Remove(_tooth);
        AffectedTeeth.Add(_tooth);
        if (DirtyTeeth.Count <= 0)
        {
            CurrentIndex++;
            ShowToolsButton();
        }
    }
}

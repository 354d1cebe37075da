/*
 * Opens help popup pages in response to game events. OnEnable subscribes the two handlers and
 * OnDisable removes them, so a disabled hook stops reacting.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;

public class TutorialHook : MonoBehaviour
{
    bool triggeredComboTutorial;
    bool triggeredDoubleTutorial;

    private void OnEnable(){
        GameEvents.OnGameOver += OnGameOver;
        GameEvents.OnSlotsMatch += OnSlotsMatch;
    }

    private void OnDisable(){
        GameEvents.OnGameOver -= OnGameOver;
        GameEvents.OnSlotsMatch -= OnSlotsMatch;
    }

    private void OnSlotsMatch(Slot source, int matches, int combo, int ballMultiplier)
    {
        // Page 3 opens only on a later match with a ball multiplier above zero, after the combo
        // tutorial has fired. Checking it before the combo block keeps both pages from opening on
        // the same match.
        if(ballMultiplier > 0 && triggeredComboTutorial && !triggeredDoubleTutorial){
            triggeredDoubleTutorial = true;
            StartCoroutine(DelayCall(3, 0.5f));
        }

        if(combo >= 2 && !triggeredComboTutorial){
            triggeredComboTutorial = true;
            StartCoroutine(DelayCall(2, 0.5f));
        }
    }

    private IEnumerator DelayCall(int page, float delay){
        yield return new WaitForSeconds(delay);
        SingletonBehaviour<FlowManager>.Instance.PopupHelp.Setup(page);
        SingletonBehaviour<FlowManager>.Instance.ShowPopup(SingletonBehaviour<FlowManager>.Instance.PopupHelp);
    }

    private void OnGameOver(GameResults gameResults)
    {
        // This handler has no flag, so page 4 opens after every game over.
        StartCoroutine(DelayCall(4, 0.85f));
    }
}

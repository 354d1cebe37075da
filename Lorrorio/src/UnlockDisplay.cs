/*
 * Shows an item as locked or unlocked for a player level. Set first hides everything and disables
 * the button. It then shows either the locked objects with the level label, or the unlocked
 * objects with the button enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockDisplay : MonoBehaviour
{
    [SerializeField] private Button _unlockButton;
    [SerializeField] private Text _levelText;
    [SerializeField] private GameObject[] _lockedObjects;
    [SerializeField] private GameObject[] _unlockedObjects;

    public void Set(int unlockLevel, int playerLevel)
    {
        Reset();

        // Equal levels count as unlocked: an unlockLevel of 5 with a playerLevel of 5 shows the
        // unlocked set.
        if(playerLevel < unlockLevel){
            _levelText.text = "LVL "+unlockLevel;
            for(int i = 0; i < _lockedObjects.Length; i++){
                _lockedObjects[i].SetActive(true);
            }
        }
        else{
            //unlocked
            _unlockButton.interactable = true;
            for (int i = 0; i < _unlockedObjects.Length; i++)
            {
                _unlockedObjects[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// This runs at the start of every Set, so objects from a previous state don't stay active.
    /// </summary>
    private void Reset()
    {
        _levelText.text = string.Empty;
        _unlockButton.interactable = false;

        for (int i = 0; i < _lockedObjects.Length; i++)
        {
            _lockedObjects[i].SetActive(false);
        }

        for (int i = 0; i < _unlockedObjects.Length; i++)
        {
            _unlockedObjects[i].SetActive(false);
        }
    }
}

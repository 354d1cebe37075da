/*
 * Drives one in-game booster button. It shows the owned count, spends one unit on a tap and runs
 * the progress bar for the booster's Duration, or it opens the booster store when none are left.
 * Slots coordinate only through GameEvents: when a booster that disallows multicast starts, every
 * other usable slot disables itself and waits, then resets when that booster ends. _castCount
 * counts successful casts in this game. Once it reaches MaxGameCasts, resets stop re-enabling the
 * button. Set must run before any event handler fires, because the handlers read _data.
 */
using UnityEngine.UI;
using UnityEngine;

public class BoosterSlot : MonoBehaviour
{
    [SerializeField] private Image _itemIcon;
    [SerializeField] private Text _itemAmount;
    [SerializeField] private Image _lockIcon;
    [SerializeField] private Image _addIcon;
    [SerializeField] private Button _slotButton;
    [SerializeField] private Image _slotButtonBackground;
    [SerializeField] private ProgressBar _bar;
    private bool _canCast = true;
    private int _castCount;
    private int _boostAmount;
    private bool _waitingForOtherBoosters;
    private BoosterData _data;

    private void OnEnable()
    {
        GameEvents.OnBoosterStart += OnBoosterStart;
        GameEvents.OnBoosterEnd += OnBoosterEnd;
        GameEvents.OnGameTimerStart += OnGameTimerStart;
        GameEvents.OnLauncherStart += OnLauncherStart;
        GameEvents.OnLauncherOver += OnLauncherOver;
        SystemEvents.OnTimeScale += OnTimeScale;
    }

    private void OnDisable()
    {
        GameEvents.OnBoosterStart -= OnBoosterStart;
        GameEvents.OnBoosterEnd -= OnBoosterEnd;
        GameEvents.OnGameTimerStart -= OnGameTimerStart;
        GameEvents.OnLauncherStart -= OnLauncherStart;
        GameEvents.OnLauncherOver -= OnLauncherOver;
        SystemEvents.OnTimeScale -= OnTimeScale;
    }

    public void Set(BoosterData boosterData)
    {
        // A slot is locked while UnlockAtLevel is above the player's visual level. A locked slot
        // is hidden but is still bound and filled below.
        bool isLocked = boosterData.UnlockAtLevel > Profile.Instance.Data.VisualLevel;
        gameObject.SetActive(!isLocked);
        _data = boosterData;
        // Binds the asset's Status to the inventory entry, which is created with InitialAmount if
        // it does not exist. Every reader of this BoosterData asset then sees that same Status.
        _data.Status = Profile.Instance.Data.Inventory.GetOrCreate(boosterData.Id, Inventory.Type.Boosters, boosterData.InitialAmount);
        _castCount = 0;
        // Passing true refreshes the count and icons without resetting the bar or making the
        // button interactable again.
        ResetItem(true);
        FillSlot();

        // The tutorial popup appears once per TutorialPrefKey and only for unlocked slots. The key
        // is written right away, so the popup will not appear again even if the player dismisses
        // it.
        if (!PlayerPrefs.HasKey(boosterData.TutorialPrefKey) && !FlowManager.Instance.IsCurrentPopup(FlowManager.Instance.PopupBooster) && !isLocked)
        {
            FlowManager.Instance.PopupBooster.Setup(boosterData);
            FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupBooster);
            PlayerPrefs.SetInt(boosterData.TutorialPrefKey, 1);
        }
    }

    public void EmptySlot()
    {
        _itemIcon.gameObject.SetActive(false);
        _slotButton.gameObject.SetActive(false);
    }

    private void FillSlot()
    {
        _itemIcon.sprite = _data.Icon;
        _itemAmount.text = _data.Status.amount.ToString();
        _itemIcon.gameObject.SetActive(true);
        _slotButton.gameObject.SetActive(true);
    }

    private void Awake()
    {

    }

    private void ResetItem(bool isDisabled = false)
    {
        if (!isDisabled)
        {
            _bar.StopAndReset(1);
            _canCast = true;
            _slotButton.interactable = true;
        }
        _slotButton.gameObject.SetActive(true);
        if (_data.Status != null)
        {
            _itemAmount.text = _data.Status.amount.ToString();
            _addIcon.gameObject.SetActive(_data.Status.amount == 0);
        }
        _itemIcon.gameObject.SetActive(true);
    }

    public void Activate()
    {
        // Stays false between OnLauncherStart and OnLauncherOver, so taps do nothing during that
        // time.
        if (!_canCast)
            return;

        if (_data.Status.amount > 0)
        {
            // The start event goes out before the unit is spent. This slot also receives the
            // event, but its own type matches, so OnBoosterStart leaves it alone.
            GameEvents.TriggerOnBoosterStart(_data.Type, _data.AllowMultiCast);
            // The bar starts at 0 and runs over Duration. The button stays disabled until
            // OnBoosterEnd for this type resets it.
            _bar.SetValue01(0, true, _data.Duration, true);
            _slotButton.interactable = false;
            Profile.Instance.Data.Inventory.Spend(_data.Id, 1, Inventory.Type.Boosters);
            _itemAmount.text = _data.Status.amount.ToString();
            _addIcon.gameObject.SetActive(_data.Status.amount == 0);
        }
        else
        {
            FlowManager.Instance.PopupBoosterStore.Setup(_data);
            FlowManager.Instance.ShowPopup(FlowManager.Instance.PopupBoosterStore);
        }
    }

    public void OnBoosterStart(BoosterType type, bool allowMultiCast)
    {
        // Only a slot that can still be used locks itself. For example, with MaxGameCasts 2 and
        // _castCount 1, a button that is interactable is disabled and marked as waiting. With
        // _castCount 2, the slot is left as it is.
        if (type != _data.Type && !allowMultiCast && _castCount < _data.MaxGameCasts && _slotButton.interactable)
        {
            _waitingForOtherBoosters = true;
            _slotButton.interactable = false;
        }
    }

    public void OnBoosterEnd(BoosterType type, bool success)
    {
        if (type != _data.Type)
        {
            if (_waitingForOtherBoosters)
            {
                // Unlocks the button again only if casts remain. When the limit has been reached,
                // the button keeps its disabled state.
                ResetItem(_castCount >= _data.MaxGameCasts);
                _waitingForOtherBoosters = false;
            }
            return;
        }
        if (!success)
        {
            // A failed booster gives back the unit spent in Activate and does not count toward
            // MaxGameCasts.
            _data.Status.amount++;
        }
        else
        {
            _castCount++;
        }

        // With MaxGameCasts 2, the second success makes _castCount 2, and ResetItem(true) then
        // leaves the button non-interactable.
        ResetItem(_castCount >= _data.MaxGameCasts);
    }

    private void OnGameTimerStart()
    {
        // This turns the button on whatever _castCount is.
        _slotButton.interactable = true;
    }

    private void OnLauncherStart()
    {
        _canCast = false;
    }

    private void OnLauncherOver()
    {
        _canCast = true;
    }

    private void OnTimeScale()
    {
        // Redraws the count and the add icon from Status, skipping the redraw before Set has bound
        // any data.
        if (_itemAmount != null && _data.Status != null)
        {
            _addIcon.gameObject.SetActive(_data.Status.amount == 0);
            _itemAmount.text = _data.Status.amount.ToString();
        }
    }

    public void DisableCast()
    {
        _slotButton.interactable = false;
    }
}

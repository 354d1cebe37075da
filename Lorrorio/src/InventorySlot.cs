/*
 * Draws one inventory cell from an ItemData: level label, icon, one upgrade badge and the lock
 * state. Taps forward to the parent PopupInventory's description panel. Set clears the cell,
 * stores the item and writes this slot's index into the item's Status, so the status records where
 * the item was last drawn. A separate booster path uses SetAmount to reset the cooldown bar and
 * show a count, while StartCooldown starts the bar, hides the button and icon, and decrements the
 * count and stores it in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour
{
    [SerializeField] private Text _itemLevel;
    [SerializeField] private Image _itemIcon;
    [SerializeField] private Text _itemAmount;
    [SerializeField] private Image[] _itemIconUpgrades;
    [SerializeField] private Image _lockIcon;
    [SerializeField] private Button _slotButton;
    [SerializeField] private Image _slotButtonBackground;
    [SerializeField] private ProgressBar _bar;

    public ItemData Data;
    private InventoryType _type;
    private PopupInventory _inv;
    public bool IsSwaping;
    private int _index;
    private int _boostAmount;

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void Set(ItemData itemData)
    {
        if (_inv == null)
            _inv = GetComponentInParent<PopupInventory>();

        EmptySlot();

        Data = itemData;
        // Status.slot is how placement is remembered; PopupInventory.Setup reads it back to put
        // the item in this same slot.
        Data.Status.slot = _index;

        FillSlot();
    }

    public void EmptySlot()
    {
        Data = null;

        _itemLevel.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < _itemIconUpgrades.Length; i++)
        {
            _itemIconUpgrades[i].gameObject.SetActive(false);
        }

        _itemIcon.gameObject.SetActive(false);
        _slotButton.gameObject.SetActive(false);
        _slotButtonBackground.color = Color.white;
    }

    private void FillSlot()
    {
        _itemLevel.text = "LVL " + (Data.Status.lvl + 1);
        _itemLevel.transform.parent.gameObject.SetActive(true);

        _slotButton.interactable = true;
        _slotButton.gameObject.SetActive(true);

        _itemIcon.sprite = Data.Icon;
        _itemIcon.gameObject.SetActive(true);

        // Only one badge is shown, chosen by level; levels past the array reuse the last one. For
        // example, with 3 badges, lvl 5 lights index 2. At level 0 no badge shows, because
        // EmptySlot already hid them.
        if (Data.Status.lvl > 0)
        {
            for (int i = 0; i < _itemIconUpgrades.Length; i++)
            {
                _itemIconUpgrades[i].gameObject.SetActive(false);
            }


            if (Data.Status.lvl < _itemIconUpgrades.Length)
            {
                _itemIconUpgrades[Data.Status.lvl].color = Data.BgColor;
                _itemIconUpgrades[Data.Status.lvl].gameObject.SetActive(true);
            }
            else
            {
                _itemIconUpgrades[_itemIconUpgrades.Length - 1].color = Data.BgColor;
                _itemIconUpgrades[_itemIconUpgrades.Length - 1].gameObject.SetActive(true);
            }
        }

        if (Data.Status.amount > 0)
        {
            _slotButtonBackground.color = Data.BgColor;
            _itemIcon.color = Color.white;
            _lockIcon.gameObject.SetActive(false);
        }
        else
        {
            _slotButtonBackground.color = Color.grey;
            _itemIcon.color = Color.grey;
            _lockIcon.gameObject.SetActive(true);
        }

        _slotButtonBackground.gameObject.SetActive(true);
    }

    /// <summary>
    /// Taps do nothing while IsSwaping is set or the slot is empty.
    /// </summary>
    public void SlotSelection()
    {
        if (IsSwaping)
        {
            return;
        }

        if (Data != null)
            _inv.OpenDescription(Data, _index);
    }

    public void SetAmount(int boostAmount)
    {
        ResetItem();

        _boostAmount = boostAmount;
        _itemAmount.text = _boostAmount.ToString();
    }

    private void ResetItem()
    {
        _bar.StopAllCoroutines();
        _bar.SetValue01(1f, false, 0f);

        _slotButton.interactable = true;
        _slotButton.gameObject.SetActive(true);

        _itemAmount.text = _boostAmount.ToString();
        _itemIcon.gameObject.SetActive(true);
    }

    public void StartCooldown()
    {
        _bar.SetValue01(0, true, 20);

        // The button and icon stay hidden until SetAmount calls ResetItem.
        _slotButton.gameObject.SetActive(false);
        _itemIcon.gameObject.SetActive(false);

        _boostAmount--;

        // The reduced count is written under the "MBCA" key each time a cooldown starts.
        PlayerPrefs.SetInt("MBCA", _boostAmount);
        _itemAmount.text = _boostAmount.ToString();
    }
}

/*
 * Fills the item detail panel from an ItemData and carries out its actions. Set first hides every
 * optional button and stat row through Reset, then turns on only what fits the item's state:
 * Unlock when none is owned, otherwise Equip or UnEquip plus either Upgrade or a required-level
 * hint. Equip and UnEquip pass the slot swap to the parent PopupInventory and close the panel.
 * Upgrade and Unlock spend from the profile wallet, store the status in the profile inventory,
 * redraw this panel and the item's slot, and save locally.
 */
using DG.Tweening;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemDescription : MonoBehaviour
{
    [SerializeField] private Text _itemName;
    [SerializeField] private Text _itemDesc;
    [SerializeField] private Text _itemLevel;
    [SerializeField] private Image[] _colorImages;

    [SerializeField] private CurrencyDisplay _unlockPrice;
    [SerializeField] private CurrencyDisplay _upgradePrice;
    [SerializeField] private Text _upgradeNextLevelText;
    [SerializeField] private GameObject _upgradeNextLevelObject;
    [SerializeField] private Image _itemIcon;

    [Header("Buttons: ")]
    [SerializeField] private Button _upgradeButton;
    [SerializeField] private Button _equipButton;
    [SerializeField] private Button _unEquipButton;
    [SerializeField] private Button _unlockButton;

    [SerializeField] private InventoryStatEntry[] _statsEntries;

    private PopupInventory _inv;
    private ItemData _itemData;
    /// <summary>
    /// Kept with _itemData so Refresh can redraw with the same arguments.
    /// </summary>
    private bool _isEquipped;

    public void Set(ItemData itemData, bool isEquipped)
    {
        Reset();

        _itemData = itemData;
        _isEquipped = isEquipped;
        // The parent inventory is looked up once and cached; Equip, UnEquip, Upgrade and Unlock
        // all call into it, so Set must run before any of them.
        if (_inv == null)
            _inv = GetComponentInParent<PopupInventory>();

        _itemName.text = _itemData.NameKey;
        _itemDesc.text = _itemData.DesriptionKey;
        for (int i = 0; i < _colorImages.Length; i++)
        {
            // Owned items (amount above zero) use their background color; unowned ones are tinted
            // grey.
            if (_itemData.Status.amount > 0)
                _colorImages[i].color = itemData.BgColor;
            else
                _colorImages[i].color = Color.grey;
        }

        _itemIcon.sprite = _itemData.Icon;

        int currentLevel = _itemData.Status.lvl;
        // Levels are stored zero-based, so lvl 0 is displayed as "LVL 1".
        _itemLevel.text = "LVL " + (currentLevel + 1);

        if (_itemData.Status.amount == 0)
        {
            _unlockPrice.Set(_itemData.GetUnlockPrice());
            _unlockButton.gameObject.SetActive(true);
        }
        else
        {
            if (_isEquipped)
                _unEquipButton.gameObject.SetActive(true);
            else
                _equipButton.gameObject.SetActive(true);

            if (_itemData.CanUpgradeItem())
            {
                _upgradePrice.Set(_itemData.GetUpgradePrice());
                _upgradeButton.gameObject.SetActive(true);
            }
            else if (_itemData.IsMaxLevel == false)
            {
                _upgradeNextLevelText.text = "LVL " + _itemData.GetUpgradeLevelRequired();
                _upgradeNextLevelObject.SetActive(true);
            }
        }

        // One row per stat at the current level, pairing its current value with the next level's
        // value. At the top level GetStat returns null for the next level, and the row shows a
        // single maxed value. _statsEntries needs at least as many rows as the level has stats.
        var lvl = _itemData.Levels[currentLevel];
        for (int i = 0; i < lvl.stats.Length; i++)
        {
            var statType = lvl.stats[i].type;
            _statsEntries[i].Set(_itemData.GetStat(statType, currentLevel), _itemData.GetStat(statType, currentLevel + 1));
            _statsEntries[i].gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    private void Reset()
    {
        _upgradeButton.gameObject.SetActive(false);
        _equipButton.gameObject.SetActive(false);
        _unEquipButton.gameObject.SetActive(false);
        _unlockButton.gameObject.SetActive(false);
        _upgradeNextLevelObject.SetActive(false);

        for (int i = 0; i < _statsEntries.Length; i++)
        {
            _statsEntries[i].gameObject.SetActive(false);
        }
    }

    private void Refresh()
    {
        Set(_itemData, _isEquipped);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Equip()
    {
        _inv.EquipSlot(_itemData.Status.slot);
        Close();
    }

    public void UnEquip()
    {
        _inv.UnEquipSlot(_itemData.Status.slot);
        Close();
    }

    public void Upgrade()
    {
        if (SingletonBehaviour<Profile>.Instance.Data.Wallet.CanAfford(_itemData.GetUpgradePrice()))
        {
            SingletonBehaviour<Profile>.Instance.Data.Wallet.Spend(_itemData.GetUpgradePrice());
            // The level is raised on the shared Status object before Add stores it, so the
            // inventory, this panel and the slot all see the new level.
            _itemData.Status.lvl++;
            SingletonBehaviour<Profile>.Instance.Data.Inventory.Add(_itemData.Status, _itemData.IsConsumable);
            Set(_itemData, _isEquipped);
            _inv.slots[_itemData.Status.slot].Set(_itemData);
            SingletonBehaviour<Profile>.Instance.SaveLocal();
        }
    }

    public void Unlock()
    {
        if (SingletonBehaviour<Profile>.Instance.Data.Wallet.CanAfford(_itemData.GetUnlockPrice()))
        {
            // Amount becomes 1 and the status is stored before spending; none of this runs unless
            // CanAfford passed.
            _itemData.Status.amount = 1;
            SingletonBehaviour<Profile>.Instance.Data.Inventory.Add(_itemData.Status, _itemData.IsConsumable);
            SingletonBehaviour<Profile>.Instance.Data.Wallet.Spend(_itemData.GetUnlockPrice());
            Refresh();
            _inv.slots[_itemData.Status.slot].Set(_itemData);
            SingletonBehaviour<Profile>.Instance.SaveLocal();
        }
    }

}

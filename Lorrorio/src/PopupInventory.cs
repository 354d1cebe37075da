/*
 * An inventory menu that builds the slot grid and places profile items into it. Before showing, it
 * adds level rewards to the profile inventory. Setup then creates equip slots followed by stash
 * slots once, numbers them in order, and puts each stored status into its recorded slot, sending
 * the rest to free stash slots. Indexes below _equipSlotsCount are equip slots and higher ones are
 * stash; OpenDescription and both Available methods rely on this split. EquipSlot and UnEquipSlot
 * move items by swapping two slots.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupInventory : Menu
{
    public List<InventorySlot> slots;

    [SerializeField]
    private InventoryType _inventoryType;

    [SerializeField]
    private Transform _equippedRoot;

    [SerializeField]
    private Transform _stashRoot;

    [SerializeField]
    private InventoryItemDescription _itemDesc;

    [SerializeField]
    private GameObject _inventorySlotPrefab;

    private int _equipSlotsCount;
    private int _stashSlotsCount;

    protected override void OnWillShow()
    {
        var list = SingletonBehaviour<LiveBalancingManager>.Instance.Data.GetItemsReward(SingletonBehaviour<Profile>.Instance.Data.VisualLevel);

        for (int i = 0; i < list.Count; i++)
        {
            // Add matches by id, so a reward status replaces any stored status with the same id.
            SingletonBehaviour<Profile>.Instance.Data.Inventory.Add(list[i]);
        }

        Setup();

        base.OnWillShow();
    }

    private void Setup()
    {
        switch (_inventoryType)
        {
            case InventoryType.VisualItems:
                // Slots are created only on the first show; later shows reuse them and refill only
                // their contents.
                if (_equippedRoot.childCount == 0 && _stashRoot.childCount == 0)
                {
                    _equipSlotsCount = SingletonBehaviour<LiveBalancingManager>.Instance.Data.EquipSlots;
                    _stashSlotsCount = SingletonBehaviour<LiveBalancingManager>.Instance.Data.StashSlots;

                    for (int i = 0; i < _equipSlotsCount; i++)
                    {
                        var slot = Instantiate(_inventorySlotPrefab, _equippedRoot);
                        slots.Add(slot.GetComponent<InventorySlot>());
                    }

                    for (int i = 0; i < _stashSlotsCount; i++)
                    {
                        var slot = Instantiate(_inventorySlotPrefab, _stashRoot);
                        slots.Add(slot.GetComponent<InventorySlot>());
                    }

                    for (int i = 0; i < slots.Count; i++)
                    {
                        slots[i].Index = i;
                    }
                }

                List<ItemStatus> unplacedItems = new List<ItemStatus>();

                for (int i = 0; i < SingletonBehaviour<Profile>.Instance.Data.Inventory.Items.Count; i++)
                {
                    var item = SingletonBehaviour<Profile>.Instance.Data.Inventory.Items[i];
                    var data = SingletonBehaviour<LiveBalancingManager>.Instance.Data.GetItemData(item.id);
                    // The shared ItemData asset now references this profile status object, so
                    // later changes to data.Status edit the profile entry itself.
                    data.Status = item;

                    // A slot index outside the grid, such as -1, sends the item to the unplaced
                    // list.
                    if (item.slot < slots.Count && item.slot >= 0)
                    {
                        slots[item.slot].Set(data);
                    }
                    else
                    {
                        unplacedItems.Add(item);
                    }
                }

                for (int i = 0; i < unplacedItems.Count; i++)
                {
                    // These are placed only after every recorded position is filled, so the free
                    // stash slots are already known; Set then writes the new index into the
                    // status.
                    var data = SingletonBehaviour<LiveBalancingManager>.Instance.Data.GetItemData(unplacedItems[i].id);

                    var slotIndex = AvailableStashSlot();

                    if (slotIndex >= 0)
                    {
                        slots[slotIndex].Set(data);
                    }
                }
                break;
            case InventoryType.Boosters:
                break;
            default:
                break;
        }
    }

    public void OpenDescription(ItemData itemData, int slotIndex)
    {
        // With 4 equip slots, an item in slot 2 opens as equipped and one in slot 4 opens as
        // stashed.
        _itemDesc.Set(itemData, slotIndex < _equipSlotsCount);
    }

    public void EquipSlot(int fromSlot)
    {
        int equipSlot = AvailableEquipSlot();
        SwapSlot(fromSlot, equipSlot);
    }

    public void UnEquipSlot(int fromSlot)
    {
        int stashSlot = AvailableStashSlot();
        SwapSlot(fromSlot, stashSlot);
    }

    /// <summary>
    /// The target's item is read before Set overwrites it; if one existed it moves to the source
    /// slot, otherwise the source is emptied. Set gives each moved status its new index, and the
    /// status is then stored in the profile.
    /// </summary>
    private void SwapSlot(int fromSlot, int toSlot)
    {
        ItemData toItemdata = slots[toSlot].Data;

        slots[toSlot].Set(slots[fromSlot].Data);
        SingletonBehaviour<Profile>.Instance.Data.Inventory.Add(slots[toSlot].Data.Status);

        if (toItemdata != null)
        {
            slots[fromSlot].Set(toItemdata);
            SingletonBehaviour<Profile>.Instance.Data.Inventory.Add(slots[fromSlot].Data.Status);
        }
        else
        {
            slots[fromSlot].EmptySlot();
        }

    }

    public int AvailableStashSlot()
    {
        for (int i = _equipSlotsCount; i < slots.Count; i++)
        {
            if (slots[i].Data == null)
            {
                return i;
            }
        }

        // When the stash is full, the last slot is returned and its item is swapped out.
        Debug.LogError("[INVENTORY] Unexpected Full Stash. Returning slot " + (slots.Count - 1));
        return slots.Count - 1;
    }

    public int AvailableEquipSlot()
    {
        for (int i = 0; i < _equipSlotsCount; i++)
        {
            if (slots[i].Data == null)
            {
                return i;
            }
        }

        // When all equip slots are full, slot 0 is returned, so equipping swaps with the first
        // equipped item.
        return 0;
    }

    public void GoToMain()
    {
        SingletonBehaviour<FlowManager>.Instance.SwitchMenu(SingletonBehaviour<FlowManager>.Instance.MenuMain);
    }

    public void ClickPlayButton()
    {
        SingletonBehaviour<FlowManager>.Instance.MenuGameModes.SetupGame(GameModeType.Weekly,0);
    }

}

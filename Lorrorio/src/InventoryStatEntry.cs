/*
 * Displays one stat row in the description panel: the stat type's name followed by either current
 * and next values with an arrow, or a single value when no higher next value exists.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

public class InventoryStatEntry : MonoBehaviour
{
    [SerializeField] private Text _statName;
    [SerializeField] private Text _currentValue;
    [SerializeField] private Text _nextValue;
    [SerializeField] private Text _maxedValue;
    [SerializeField] private Image _arrow;

    public void Set(ItemData.Stat currentStat, ItemData.Stat nextStat)
    {
        Reset();

        _statName.text = ConvertStatTypeToString(currentStat.type);

        // A null nextStat means there is no next level; a next value equal to or below the current
        // one is also shown as the single maxed value.
        if (nextStat != null && nextStat.sumValue > currentStat.sumValue)
        {
            _currentValue.text = currentStat.sumValue.ToString();
            _nextValue.text = nextStat.sumValue.ToString();
            _arrow.gameObject.SetActive(true);
            _currentValue.gameObject.SetActive(true);
            _nextValue.gameObject.SetActive(true);
        }
        else
        {
            _maxedValue.text = currentStat.sumValue.ToString();
            _maxedValue.gameObject.SetActive(true);
        }
    }

    private void Reset()
    {
        _arrow.gameObject.SetActive(false);
        _currentValue.gameObject.SetActive(false);
        _nextValue.gameObject.SetActive(false);
        _maxedValue.gameObject.SetActive(false);
    }

    private string ConvertStatTypeToString (StatType type)
    {
        // Uses the enum member name unchanged as the label.
        return type.ToString();
    }
}

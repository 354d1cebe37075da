/*
 * Help popup over a tab view: Setup jumps straight to a page, Next advances a tab, Close hides it.
 */
using Lorrorio.Core;
using Lorrorio.GMF.Flow;
using UnityEngine;

public class PopupHelp : Popup
{
    [SerializeField] private TabView _tabView;

    public void Setup(int page)
    {
        _tabView.GoToTabImmediate(page);
    }

    public void OnClickNext()
    {
        _tabView.NextTab();
    }

    public void OnClickClose()
    {
        FlowManager.Instance.HidePopup();
    }
}

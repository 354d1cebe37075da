/*
 * Singleton that keeps one current menu and one current popup and swaps them through a single
 * shared UIStateTransition. SwitchMenu and ShowPopup record the new target at once, then start a
 * coroutine that waits out any running transition, hides the old screen, waits again and shows the
 * new one. HidePopup runs the same coroutine with nothing to show. IsInTransition is set and
 * cleared by the transition's start and completion events, and the coroutines poll it before they
 * rewrite the transition's Hide and Show arrays.
 */
using Lorrorio;
using Lorrorio.Core;
using Lorrorio.GMF.Flow;

using System.Collections;

using UnityEngine;

[RequireComponent(typeof(UIStateTransition))]
public class FlowManager : SingletonBehaviour<FlowManager>, IBlockerRequestor
{
	[SerializeField]
	private GameHud _gameHud;
	[SerializeField]
	private MenuMain _menuMain;
	[SerializeField]
	private MenuStore _menuStore;
	[SerializeField]
	private MenuResults _menuResults;
	[SerializeField]
	private MenuGameModes _menuGameModes;
	[SerializeField]
	private PopupSettings _popupSettings;
	[SerializeField]
	private PopupPause _popupPause;
	[SerializeField]
	private PopupPrompt _popupPrompt;
	[SerializeField]
	private PopupTimedPrompt _popupTimedPrompt;
	[SerializeField]
	private PopupHelp _popupHelp;
	[SerializeField]
	private PopupOfferIAP _popupOfferIap;
	private UIStateTransition _uiStateTransition;
	private Menu _menu;
	private Popup _popup;
	public GameHud GameHud
	{
		get
		{
			return this._gameHud;
		}
	}
	public MenuMain MenuMain
	{
		get
		{
			return this._menuMain;
		}
	}
	public MenuStore MenuStore
	{
		get
		{
			return this._menuStore;
		}
	}
	public MenuResults MenuResults
	{
		get
		{
			return this._menuResults;
		}
	}
	public MenuGameModes MenuGameModes
	{
		get
		{
			return this._menuGameModes;
		}
	}
	public PopupSettings PopupSettings
	{
		get
		{
			return this._popupSettings;
		}
	}
	public PopupPause PopupPause
	{
		get
		{
			return this._popupPause;
		}
	}
	public PopupPrompt PopupPrompt
	{
		get
		{
			return this._popupPrompt;
		}
	}
	public PopupTimedPrompt PopupTimedPrompt
	{
		get
		{
            return this._popupTimedPrompt;
		}
	}
	public PopupHelp PopupHelp
	{
		get
		{
			return this._popupHelp;
		}
	}
	public PopupOfferIAP PopupOfferIAP
	{
		get
		{
			return this._popupOfferIap;
		}
	}
	public bool IsInTransition { get; private set; }
	protected override void OnSingletonAwake()
	{
		this._uiStateTransition = base.GetComponent<UIStateTransition>();
		// Transitions start only from code here, and input is blocked while one runs.
		this._uiStateTransition.TriggerOnClick = false;
		this._uiStateTransition.BlocksInput = true;
		this._uiStateTransition.OnWillStart.AddListener(this.OnTransitionWillStart);
		this._uiStateTransition.OnCompleted.AddListener(this.OnTransitionCompleted);
		// The main menu counts as current from the start, so SwitchMenu(MenuMain) does nothing and
		// the first real switch hides the main menu first.
		this._menu = this.MenuMain;
	}
	protected override void OnSingletonDestroy()
	{
		// Listeners are removed on destroy so the shared transition no longer calls back into this
		// object.
		this._uiStateTransition.OnWillStart.RemoveAllListeners();
		this._uiStateTransition.OnCompleted.RemoveAllListeners();
	}
	private void OnTransitionWillStart()
	{
		this.IsInTransition = true;
	}
	private void OnTransitionCompleted()
	{
		this.IsInTransition = false;
	}
	public void Refresh()
	{
		if (this._menu != null)
		{
			this._menu.Refresh();
		}
		if (this._popup != null)
		{
			this._popup.Refresh();
		}
	}
	public void SwitchMenu(Menu menu)
	{
		// Ignores null and the menu already current; _menu changes before the transition plays, so
		// IsCurrentMenu reflects the request immediately.
		if (this._menu != menu && menu != null)
		{
			base.StartCoroutine(this.DoShowTransitionCR(this._menu, menu));
			this._menu = menu;
		}
	}
	public void ShowPopup(Popup popup)
	{
		if (this._popup != popup && popup != null)
		{
			base.StartCoroutine(this.DoShowTransitionCR(this._popup, popup));
			this._popup = popup;
		}
	}
	public void HidePopup()
	{
		if (this._popup != null)
		{
			// Clearing _popup right away makes IsCurrentMenu true again while the hide is still
			// playing.
			this.DoHideTransition(this._popup);
			this._popup = null;
		}
	}
	public void ShowBlocker()
	{
		UIManager.RequestBlocker<FlowManager>(this);
	}
	public void HideBlocker()
	{
		UIManager.ReleaseBlocker<FlowManager>(this);
	}
	public bool IsCurrentMenu(Menu menu)
	{
		// A menu counts as current only while no popup is open.
		return this._popup == null && this._menu == menu;
	}
	public bool IsCurrentPopup(Popup popup)
	{
		return this._popup == popup;
	}
	private void DoHideTransition(BaseUI hide)
	{
		base.StartCoroutine(this.DoShowTransitionCR(hide, null));
	}
	private IEnumerator DoShowTransitionCR(BaseUI hide, BaseUI show)
	{
		// Waits for any running transition so it can't overwrite the arrays that transition is
		// using.
		while (this.IsInTransition)
		{
			yield return null;
		}
		if (hide != null)
		{
			// The hide step shows nothing, and both arrays are rebuilt each step, so each
			// transition handles exactly one screen.
			this._uiStateTransition.Hide = new UIStateReference[1];
            this._uiStateTransition.Hide[0] = hide.UIState.StateReference;
            this._uiStateTransition.Show = new UIStateReference[0];
			this._uiStateTransition.TriggerTransition();
			// Waits for the hide to complete before the show step begins.
			while (this.IsInTransition)
			{
				yield return null;
			}
		}
		if (show != null)
		{
			this._uiStateTransition.Hide = new UIStateReference[0];
			this._uiStateTransition.Show = new UIStateReference[1];
            this._uiStateTransition.Show[0] = show.UIState.StateReference;
			this._uiStateTransition.TriggerTransition();
			// The show is not awaited; the next request's opening wait covers it.
			yield break;
		}
		yield break;
	}
}

/*
 * Base for UI screens: Awake caches the required UIState, routes its four show and hide events to
 * overridable hooks, then calls OnAwake, so subclasses initialize after that wiring exists.
 */
using Lorrorio;
using Lorrorio.GMF.Flow;
using UnityEngine;

[RequireComponent(typeof(UIState))]
public abstract class BaseUI : MonoBehaviour
{
    public UIState UIState { get; private set; }

    void Awake()
    {
        UIState = GetComponent<UIState>();
        UIState.OnWillShow.AddListener(OnWillShow);
        UIState.OnShown.AddListener(OnShown);
        UIState.OnWillHide.AddListener(OnWillHide);
        UIState.OnHidden.AddListener(OnHidden);

        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnWillShow()
    {
    }

    protected virtual void OnShown()
    {
    }

    protected virtual void OnWillHide()
    {
    }

    protected virtual void OnHidden()
    {
    }

    public void Refresh()
    {
        // Reruns the show-preparation hook with no transition, so a subclass that fills its
        // content in OnWillShow redraws in place.
        OnWillShow();
    }
}

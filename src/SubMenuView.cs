/*
 * Holds a list of sub-views, loads each one on Start, and shows one at a time. Showing a view
 * hides the one shown before and marks this menu as the main scene's current navigator.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SubMenuView : MonoBehaviour
{
    public List<View> subViews;
    private View currentView;

    void Start()
    {
        foreach (var view in subViews)
        {
            if (view != null)
            {
                view.Load();
            }
        }
    }

    public void ShowView(View view)
    {
        if (currentView != null)
        {
            currentView.ShowView(false);
        }

        currentView = view;
        currentView.ShowView(true);

        if (MainScene.Instance != null)
            MainScene.Instance.currentNavigator = this;
    }

    /// <summary>
    /// Matches GameObject names exactly; with no match, the current view stays shown.
    /// </summary>
    public void ShowView(string name)
    {
        foreach (var subView in subViews)
        {
            if (subView == null)
                continue;
            string goName = subView.gameObject.name;
            if (goName.Equals(name))
            {
                ShowView(subView);
                return;
            }
        }
    }

    /// <summary>
    /// An index outside the list throws.
    /// </summary>
    public void ShowView(int index)
    {
        ShowView(subViews[index]);
    }
}

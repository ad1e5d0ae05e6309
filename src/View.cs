/*
 * Base for the game's views. It counts pending loading elements and raises OnEndLoading once the
 * count reaches zero, shows or hides the view, and drives an optional notification badge. On
 * enable it hooks a handler that hides the network loading indicator.
 */
using UnityEngine;

public abstract class View : MonoBehaviour
{
    public NotificationIcon notificationIcon;

    public delegate void EndLoading();
    public event EndLoading OnEndLoading;

    protected SceneMng mySceneMng;
    protected int countLoadingElement;

    /// <summary>
    /// True only while the counter is above zero; the counter can go negative.
    /// </summary>
    public bool IsLoading { get { return countLoadingElement > 0; } }

    public virtual void Load(SceneMng sceneMng)
    {
        countLoadingElement = 0; 
        mySceneMng = sceneMng;
    }

    public virtual void Load()
    {
    }

    void OnEnable()
    {
        // The handler removes itself when loading ends; it is added at most once.
        OnEndLoading -= DoWhenFinishLoading;
        OnEndLoading += DoWhenFinishLoading;
    }

    public void ShowView(bool value)
    {
        if (value)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    protected virtual void DoWhenFinishLoading()
    {
        OnEndLoading -= DoWhenFinishLoading;
        UrbanGame.Instance.ShowNetworkLoading(false, false);
    }

    protected void IncreaseElementLoading(int count = 1)
    {
        countLoadingElement += count;
    }

    protected void DecreaseElementLoading()
    {
        // Example: after Load(SceneMng) sets the counter to 0, one decrease gives -1, which still
        // counts as finished and raises the event.
        countLoadingElement--;
        if (countLoadingElement <= 0 && OnEndLoading != null) 
        {
            OnEndLoading(); 
        }
    }

    protected virtual void BattleCallback()
    {
    }

    public void ShowNotification(int count)
    {
        if (notificationIcon != null)
        {
            notificationIcon.Show(count);
        }
    }

    public void HideNotification()
    {
        if (notificationIcon != null)
        {
            notificationIcon.Hide();
        }
    }
}

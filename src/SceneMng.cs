using UnityEngine;

/// <summary>
/// Scene controller: hands itself to each of its views once, which starts their loading.
/// </summary>
public class SceneMng : MonoBehaviour
{
    public View[] views;

    void Start()
    {
        foreach (View view in views)
        {
            view.Load(this);
        }
    }
}

/*
 * On start, sets the text of every TextMeshProUGUI on this object and its active children to
 * "Challenge".
 */
using TMPro;
using UnityEngine;

public class TutoView : MonoBehaviour
{
    public TextMeshProUGUI[] listTestLocalizeText;

    void Start()
    {
        listTestLocalizeText = GetComponentsInChildren<TextMeshProUGUI>();
        foreach (var text in listTestLocalizeText)
        {
            text.text = "Challenge";
        }
    }
    
	void Update ()
    {
        
    }
}

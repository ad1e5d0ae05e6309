/*
 * Turns the Toggle component on the same GameObject on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchToggle : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void SetOn()
	{
		GetComponent<Toggle>().isOn = true;
	}

	public void SetOff()
	{
		GetComponent<Toggle>().isOn = false;
	}
}

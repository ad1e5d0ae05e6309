/*
 * Base for guild admin tabs, each with a toggle and save, focus, unfocus and option-change hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class AbstractAdminTabGuild : MonoBehaviour {

	public Toggle tabToggle;

	public abstract void SaveChanges ();
	public abstract void OnFocus ();
	public abstract void OnUnfocus ();
	public abstract void OnChangeOption (bool isOn = false);
}

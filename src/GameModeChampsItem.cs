/*
 * Holds the three text fields of one champions row.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameModeChampsItem : MonoBehaviour {

	public TextMeshProUGUI gameModeTxt;
	public TextMeshProUGUI currentChampionsTxt;
	public TextMeshProUGUI nextChamionsTxt;
}

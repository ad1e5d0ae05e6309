/*
 * Stores a game mode id with its label; SetButton sets both, and GetGameModeId returns the id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameModeGuildButton : MonoBehaviour {

	private string _gameModeId;
	public TextMeshProUGUI gameModeText;
	

	public void SetButton(string id, string text){
		_gameModeId = id;
		gameModeText.text = text;
	}

	public string GetGameModeId(){
		return _gameModeId;
	}
}

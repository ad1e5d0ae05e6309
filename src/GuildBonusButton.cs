/*
 * Shows one guild bonus as a picture and a "points/max" score. Points start at the bonus's current
 * level. AddOne raises them by one up to maxLevel and reports whether it did, and Reset drops them
 * to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildBonusButton : MonoBehaviour {

	private GuildBonus _dataBonus;

	public Image bonusPicture;
	public TextMeshProUGUI scoreText;

	private int currentBonusPoints;

	public int CurrentBonusPoints{
		get{ 
			return currentBonusPoints;
		}
	}

	public int BonusId{
		get{ 
			return _dataBonus.id;
		}
	}

	public void SetBonus(GuildBonus targetGuildBonus){
		_dataBonus = targetGuildBonus;

		currentBonusPoints = _dataBonus.currentLevel;
		
		_dataBonus.PictureUI.FillImage (bonusPicture);

		UpdateButton ();
	}

	public bool AddOne(){
		if (currentBonusPoints < _dataBonus.maxLevel) {
			currentBonusPoints++;
			UpdateButton ();
			return true;
		}
		return false;
	}

	public void Reset(){
		currentBonusPoints = 0;
		UpdateButton ();
	}

	private void UpdateButton(){
		scoreText.text = currentBonusPoints.ToString () + "/" + _dataBonus.maxLevel.ToString ();
	}
}

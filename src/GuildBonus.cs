/*
 * Guild bonus model filled from server properties by SetProperties; its picture object is built
 * from the picture URL on first access and then reused.
 */
using UnityEngine;

public class GuildBonus : URModel {
	
	public int id;
	public string internalName;
	public string title;
	public int currentLevel;
	public int maxLevel;
	public int minGuildLevelRequired;

	private string pictureURL;
	private UrbanImage pictureUI;


	public GuildBonus(Properties properties){
		SetProperties (properties);
	}

	public UrbanImage PictureUI{
		get{
			if (pictureUI == null) {
				pictureUI = new UrbanImage(pictureURL, true, true);
			}
			return pictureUI;
		}
	}

	public string PictureURL {
		get{ 
			return pictureURL;
		}
	}

}

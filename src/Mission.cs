/// <summary>
/// A mission read from properties into public fields. Each of its two images is built from the
/// current URL on first access and then cached, so a URL changed afterwards does not replace the
/// cached image.
/// </summary>
public class Mission : URModel {

	public int		id;
	public int		categoryID;

	public int		points;
	public int		quantity;

	public string	name;
	public string	description;
	public string	iconURL;
	public string	missionPrizeCategoryIconURL;

	public bool		isVisibleAllTheWay;

	private UrbanImage _iconUrbanImage;
	private UrbanImage _missionPrizeCatgUrbanImage;
	public UrbanImage IconUrbanImage {
		get {
			if (this._iconUrbanImage == null) {
				this._iconUrbanImage = new UrbanImage(this.iconURL, false, false);
			}

			return this._iconUrbanImage;
		}
	}

	public UrbanImage MissionPrizeCatgUrbanImage {
		get {
			if (this._missionPrizeCatgUrbanImage == null) {
				this._missionPrizeCatgUrbanImage = new UrbanImage(this.missionPrizeCategoryIconURL, false, false);
			}
			
			return this._missionPrizeCatgUrbanImage;
		}
	}

	public Mission(Properties properties) {
		if (properties != null) {
			this.SetProperties(properties);
		}
	}
}

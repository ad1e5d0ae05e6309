/// <summary>
/// A news item read from properties. Its handler takes only "pictureURL", storing it and building
/// an UrbanImage; it returns false for every other key without calling the base handler.
/// </summary>
public class News : URModel {
	public long 	id;
	public long 	date;

	public string 	title = string.Empty;
	public string 	locale = string.Empty;
	public string 	body = string.Empty;
	public string 	pictureURL = string.Empty;

	private UrbanImage picture;

	public News(Properties properties) {
		this.SetProperties(properties);
	}

	protected override bool SetSpecificProperty (string key, object value)
	{
		bool result = false;
		switch (key) {
		case "pictureURL":
			this.pictureURL = (string)value;
			this.picture = new UrbanImage (this.pictureURL, false, false);
			result = true;
			break;
		}

		return result;
	}

	public UrbanImage GetPicture() {
		return this.picture;
	}
}

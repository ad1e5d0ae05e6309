/// <summary>
/// Hot-news entry read from properties. When "news_picture" arrives, its value is stored and
/// wrapped in an UrbanImage, and the key still reaches the base handler.
/// </summary>
public class HotNews : URModel {
	public long		idclint_news_hot = -1;
	public string	news_text = string.Empty;
	public string	date_start = string.Empty;
	public string	date_end = string.Empty;
	public string	news_locale = string.Empty;
	public string	news_picture = string.Empty;

	public UrbanImage hotsNewsImg;

	public HotNews(Properties properties) {
		if(properties != null) {
			this.SetProperties(properties);
		}
	}


	protected override bool SetSpecificProperty (string key, object value)
	{
		if (key.Equals("news_picture")) {
			this.news_picture = (string)value;
			this.hotsNewsImg = new UrbanImage (this.news_picture, false, false);
		}

		return base.SetSpecificProperty (key, value);
	}
}

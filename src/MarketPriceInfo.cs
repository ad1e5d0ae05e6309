/// <summary>
/// Market price figures for one id and level: max, min and average.
/// </summary>
public class MarketPriceInfo : URModel {

	public int id;
	public int level;
	public int max;
	public int min;
	public int avg;
	
	public MarketPriceInfo(Properties properties) {
		if (properties != null) {
			this.SetProperties(properties);
		}
	}
}

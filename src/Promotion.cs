/*
 * A promotion offer with start and end values, filled from property data when given.
 */
using UnityEngine;
using Selravex.Vendetta;
public class Promotion : URModel {
	
	public string offer;
	public int promo;
	public long dateStart;
	public long dateEnd;

	public Promotion(Properties properties){
		if (properties != null) {
			SetProperties(properties);
		}
	}


}

/*
 * Pairs a promotion type name with a quantity.
 */
using UnityEngine;

public class PromoReward {

	public string promoType;
	public int promoQuantity;
	
	public PromoReward(string type,int quantity) {
		promoType = type;
		promoQuantity = quantity;
	}
}

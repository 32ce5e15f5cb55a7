/*
 * Holds the store product ids and coin amounts, and finds the price text of product i in a list of
 * Google sku details.
 */
using System.Collections.Generic;
using Prime31;

public static class buyCoinButton
{
	public static string[] INAPP_NAMES = new string[] { "coins_1", "coins_2", "coins_3", "coins_4", "coin_doubler", "tokens_1", "tokens_2", "tokens_3", "tokens_4", "shape_creator", "no_ads" };
	public static int[] COINST_TO_BUY = new int[] { 1000, 3000, 7000, 15000 };

	public static string price (List<GoogleSkuInfo> products, int i)
	{
		if (products != null) {
			foreach (GoogleSkuInfo p in products) {
				if (p.productId == INAPP_NAMES [i]) {
					return p.price;
				}
			}
		}
		// A null list, or no matching id, gives an empty string.
		return string.Empty;
	}
}

/*
 * Keeps, for each product, whether it is purchased, whether the store's answer is in and its last
 * error, in arrays indexed by Ads, Assets and All and matched by position to the product names.
 * Purchase and Restore clear ready until Store calls back. Owned then rebuilds purchased from the
 * owned names, so a product missing from the list turns unpurchased. The static constructor asks
 * the store before first use.
 */
using UnityEngine;

/**
 * 
 * The app's purchase state. Whether a product is purchased comes only from the store's answer.
 * 
 **/
public static class InAppPurchase {
	public const int Ads = 0;
	public const int Assets = 1;
	public const int All = 2;

	static readonly string[] products = {"ads", "assets", "all"};
	static bool[] purchased = new bool[3];
	static bool[] ready = {true, true, true};
	static string[] errors = new string[3];

	static InAppPurchase() {
		Reload();
	}

	public static bool IsPurchased(int id) {
		return purchased[id];
	}

	public static bool IsReady(int id) {
		return ready[id];
	}

	public static bool IsReadyAll() {
		return ready[Ads] && ready[Assets] && ready[All];
	}

	public static bool IsError(int id) {
		return errors[id] != null;
	}

	public static string GetError(int id) {
		return errors[id];
	}

	public static void Purchase(int id) {
		ready[id] = false;
		Store.Purchase(products[id], (error) => {
			errors[id] = error;
			// The |= keeps an earlier purchase when a later attempt reports an error.
			purchased[id] |= error == null;
			ready[id] = true;
		});
	}

	public static void Restore() {
		ready[Ads] = ready[Assets] = ready[All] = false;
		Store.QueryOwned(Owned);
	}

	public static void Reload() {
		errors = new string[3];
		Store.QueryOwned(Owned);
	}

	static void Owned(string[] owned) {
		for(int i = 0; i < products.Length; i++) {
			purchased[i] = System.Array.IndexOf(owned, products[i]) >= 0;
			ready[i] = true;
		}
		Debug.Log("purchases: " + string.Join(",", owned));
	}
}

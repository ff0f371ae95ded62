// Stand-in for the app store's billing service. Nothing can be paid here: a purchase fails with the store's
// error, and a query finds only what a test marked as owned with SetOwnedForTests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Store
{
	static readonly HashSet<string> owned = new HashSet<string>();

	public static void SetOwnedForTests(string product, bool isOwned)
	{
		if(isOwned)
			owned.Add(product);
		else
			owned.Remove(product);
	}

	// answers with the error message, null on success
	public static void Purchase(string product, Action<string> answer)
	{
		Debug.Log("store: purchase " + product);
		answer("Purchases are not available on this device");
	}

	public static void QueryOwned(Action<string[]> answer)
	{
		answer(owned.ToArray());
	}
}

// Stand-in for the Unibill billing plug-in: the store's catalogue (full product ids, localized price text, price) is the
// data file Catalogue.txt beside it; nothing is ever paid, so every purchase fails, a restore restores nothing and the gas balance stays 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string localizedPriceString = "";
	public decimal priceInLocalCurrency = 0;

	public PurchasableItem(string id)
	{
		Id = id;
	}
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem;
	public string Receipt;
}

// The object the plug-in keeps in the scene for its callbacks.
public class UnibillUnityUtil : MonoBehaviour
{
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
#pragma warning disable 67 // never raised: unpaid
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
#pragma warning restore 67
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	static Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static UnibillUnityUtil util;

	// Each line of the catalogue: id, tab, localized price text, tab, price.
	static Unibiller()
	{
		using (var reader = new StreamReader(typeof(Unibiller).Assembly.GetManifestResourceStream("Unibill.Catalogue.txt")))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string[] f = line.Split('\t');
				if (f.Length < 3) continue;
				items[f[0]] = new PurchasableItem(f[0]) { localizedPriceString = f[1], priceInLocalCurrency = decimal.Parse(f[2], CultureInfo.InvariantCulture) };
			}
		}
	}

	public static PurchasableItem[] AllPurchasableItems
	{
		get { return new List<PurchasableItem>(items.Values).ToArray(); }
	}

	public static void Initialise()
	{
		if (util == null)
		{
			GameObject go = new GameObject("UnibillUnityUtil");
			util = go.AddComponent<UnibillUnityUtil>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	// Null for an id the catalogue does not list.
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		items.TryGetValue(id, out item);
		return item;
	}

	public static decimal GetCurrencyBalance(string currencyId)
	{
		return 0;
	}

	public static void initiatePurchase(string id, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + id + " failed (unpaid)");
		if (onPurchaseFailed != null) onPurchaseFailed(GetPurchasableItemById(id));
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore restored nothing");
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}

// Stand-in for the Unibill billing plug-in: the store's catalogue (full product ids, localized price text, price) is the
// data file Catalogue.txt beside it; nothing is ever paid, so every purchase fails and a restore restores nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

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
#pragma warning disable 67 // never raised: unpaid
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
#pragma warning restore 67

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
	}

	// Null for an id the catalogue does not list.
	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		items.TryGetValue(id, out item);
		return item;
	}

	public static void initiatePurchase(string id, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + id + " failed (unpaid)");
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore restored nothing");
	}
}

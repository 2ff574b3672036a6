// Stand-in for the Unibill billing plug-in: it knows every product id it is asked about, with no price; nothing is ever paid, so purchases fail and a restore restores nothing.
using System;
using System.Collections.Generic;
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

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!items.TryGetValue(id, out item))
		{
			item = new PurchasableItem(id);
			items.Add(id, item);
		}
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
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}

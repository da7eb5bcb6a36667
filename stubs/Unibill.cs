// Stand-in for Unibill (in-app billing): Initialise reads the inventory src/Resources/
// unibillInventory.json and reports ready. No purchase is ever paid here: initiatePurchase raises
// onPurchaseFailed. Only a test's own call (CompleteNextPurchase, visible to the tests alone) makes
// the next purchase complete.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public class PurchasableItem
{
	public readonly string Id;
	public PurchasableItem(string id) { Id = id; }
}

public class PurchaseEvent
{
	public readonly PurchasableItem PurchasedItem;
	public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public static class Unibiller
{
	static bool completeNext;
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	/// <summary>Reads the items, in order, from the ids in the inventory's "items" list.</summary>
	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory == null) { onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR); return; }
		List<PurchasableItem> items = new List<PurchasableItem>();
		using (JsonDocument doc = JsonDocument.Parse(inventory.text))
			foreach (JsonElement item in doc.RootElement.GetProperty("items").EnumerateArray())
				items.Add(new PurchasableItem(item.GetProperty("id").GetString()));
		AllPurchasableItems = items.ToArray();
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		if (!completeNext) { onPurchaseFailed?.Invoke(item); return; }
		completeNext = false;
		onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
	}

	/// <summary>For the tests only: the next purchase completes as if paid.</summary>
	internal static void CompleteNextPurchase() { completeNext = true; }
	/// <summary>For the tests only: forgets the handlers of earlier runs.</summary>
	internal static void Clear() { onBillerReady = null; onTransactionsRestored = null; onPurchaseCancelled = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null; completeNext = false; }
}

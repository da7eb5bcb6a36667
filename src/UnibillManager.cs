/*
 * Connects in-app purchases through Unibiller to the Account. Start checks for the inventory
 * resource, subscribes the handlers and initialises the biller. onPurchased grants money or
 * Crucible keys according to the purchased item's id. The Buy methods start purchases by position
 * in Unibiller.AllPurchasableItems, so that list's order decides what each button sells.
 */
using UnityEngine;

public class UnibillManager : MonoBehaviour {
	
	public Account account;
	
	PurchasableItem[] items;
	void Start () {
		
        // Without the inventory resource the object switches itself off and subscribes no
        // handlers.
        if(Resources.Load("unibillInventory.json") == null) {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
            return;
        }
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent +=onPurchased;
        Unibiller.Initialise();
		// items is read right after Initialise and indexed by the Buy methods.
		items = Unibiller.AllPurchasableItems;
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
	}
	private void onBillerReady (UnibillState state)
	{
		
	}
	
	private void onTransactionsRestored(bool success)
	{
        Debug.Log("Transactions restored.");
	}
	
	/// <summary>
	/// Item ids map to fixed grants: pack_1 through pack_6 give from 20,000 up to 25,000,000,000
	/// money, and cruciblekey gives 3 keys. Any other id grants nothing.
	/// </summary>
	private void onPurchased (PurchaseEvent e)
	{
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
 		if(e.PurchasedItem.Id=="pack_1")
			account.GiveMoney(20000);
 		if(e.PurchasedItem.Id=="pack_2")
			account.GiveMoney(500000);
		if(e.PurchasedItem.Id=="pack_3")
			account.GiveMoney(10000000);
		if(e.PurchasedItem.Id=="pack_4")
			account.GiveMoney(250000000);
 		if(e.PurchasedItem.Id=="pack_5")
			account.GiveMoney(1000000000);
		if(e.PurchasedItem.Id=="pack_6")
			account.GiveMoney(25000000000);
		
 		if(e.PurchasedItem.Id=="cruciblekey")
			account.GiveKeys(3);
	}
	
	private void onCancelled (PurchasableItem item)
	{
        Debug.Log("Purchase cancelled: "+item.Id);
	}
	
	private void onFailed(PurchasableItem item)
	{
        Debug.Log("Purchase failed: "+item.Id);
	}
	
	public void BuyPack1 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		// Indexes 0 to 5 are packs 1 to 6, and index 6 is the key purchase in BuyKeys.
		Unibiller.initiatePurchase(items[0]);
	}
		public void BuyPack2 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[1]);
	}
		public void BuyPack3 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[2]);
	}
	
		public void BuyPack4 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[3]);
	}
	
		public void BuyPack5 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[4]);
	}
	
		public void BuyPack6 () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[5]);
	}
	
		public void BuyKeys () {
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		Unibiller.initiatePurchase(items[6]);
	}
	

}

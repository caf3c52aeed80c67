// Stand-in for the Android Native plug-in's Google billing: the store sets up and lists the
// products the game adds, but answers unpaid: a purchase always comes back failed. Only a test's
// own call puts a purchase into the inventory.
using System.Collections.Generic;

public enum GooglePurchaseState
{
	PURCHASED
}

public class GooglePurchaseTemplate
{
	public string orderId = string.Empty;
	public string packageName = string.Empty;
	public string SKU = string.Empty;
	public string developerPayload = string.Empty;
	public string signature = string.Empty;
	public string token = string.Empty;
	public GooglePurchaseState state;
}

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
	public string priceCurrencyCode;
	public string description;
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == 0; }
	}
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
	public AndroidInventory inventory = new AndroidInventory();
	readonly List<string> skus = new List<string>();

	public void addProduct(string SKU)
	{
		if (!skus.Contains(SKU))
			skus.Add(SKU);
	}

	public void loadStore(string base64EncodedPublicKey)
	{
		// The key is ignored and setup always succeeds here; the plug-in connects to Google Play
		// billing, whose setup can fail.
		dispatch("on_billing_setup_finished", new BillingResult(0, "Setup successful.", null));
	}

	// Each "N_credits" product costs N cents less one.
	public void retrieveProducDetails()
	{
		inventory.products.Clear();
		foreach (string sku in skus)
		{
			GoogleProductTemplate product = new GoogleProductTemplate();
			product.SKU = sku;
			product.description = sku.Replace('_', ' ');
			product.priceCurrencyCode = "USD";
			product.price = "$" + ((int.Parse(sku.Split('_')[0]) - 1) / 100.0).ToString("0.00");
			inventory.products.Add(product);
		}
		dispatch("on_retrieve_produc_finished", new BillingResult(0, "Inventory refresh successful.", null));
	}

	public void purchase(string SKU)
	{
		dispatch("on_product_purchased", new BillingResult(1, "Payment not made.", null));
	}

	public void consume(string SKU)
	{
		// An SKU with no purchase still reports success, with a null purchase; Google billing
		// answers that with an error.
		GooglePurchaseTemplate consumed = inventory.purchases.Find(p => p.SKU == SKU);
		inventory.purchases.Remove(consumed);
		dispatch("on_product_consumed", new BillingResult(0, "Successful consume of sku " + SKU, consumed));
	}
}

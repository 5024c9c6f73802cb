using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener on the game "Canvas": buys a consumable by its store id and hands a paid
/// purchase, with its Google Play receipt, to the server. transactionComplete is raised once the
/// server has answered; GameManager.Update clears it.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public static bool transactionComplete;

	private IStoreController storeController;

	void Start()
	{
		UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()));
	}

	public void BuyConsumableByString(string productId)
	{
		if (storeController == null)
		{
			Debug.Log("BuyConsumableByString FAIL. Not initialized.");
			return;
		}
		storeController.InitiatePurchase(productId);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// The receipt's Payload holds the purchase json and its signature, each as escaped JSON text.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		JSONObject receipt = new JSONObject(args.purchasedProduct.receipt);
		JSONObject payload = new JSONObject(Regex.Unescape(receipt.GetField("Payload").str));
		JSONObject purchase = new JSONObject(Regex.Unescape(payload.GetField("json").str));
		WebViewInterface._Instance.Purchased_Coins(PurchaseRecorded,
			purchase.GetField("productId").str,
			"inapp",
			purchase.GetField("orderId").str,
			purchase.GetField("packageName").str,
			purchase.GetField("purchaseState").Print(false),
			purchase.GetField("purchaseTime").Print(false),
			payload.GetField("signature").str,
			receipt.GetField("Store").str,
			purchase.GetField("purchaseToken").str);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
	}

	void PurchaseRecorded()
	{
		transactionComplete = true;
		GetComponent<GameManager>().CallFlyingText();
	}
}

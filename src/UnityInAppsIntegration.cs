/*
 * Connects the game to Unity IAP. Start registers the two products and begins initialization, and
 * OnInitialized keeps the store controller and its extensions for later buys and restores.
 * ProcessPurchase turns each delivered product into a GamePlayController call: more moves, or no
 * ads. A failed purchase closes the loading panels. Restores go through the Apple extension, and
 * ProcessPurchase records a restored ad removal so that the restore callback can report it.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: extra moves (GameIDs.IN_APP_IDs[0]) and ad removal (GameIDs.IN_APP_IDs[1]). It starts
/// initializing with the game; the screens call BuyProductID and RestorePurchases and listen on
/// InAppInitializationComplete and OnRestorePurchaseComplete.
/// </summary>
public class UnityInAppsIntegration : MonoBehaviour, IStoreListener
{
	public static UnityInAppsIntegration THIS;
	public static bool isInitialized;
	public static bool isInitializing;

	public static Action<bool> InAppInitializationComplete;
	public static Action<bool, string> OnRestorePurchaseComplete;

	IStoreController storeController;
	IExtensionProvider storeExtensions;
	string restoredProductId;

	void Awake()
	{
		THIS = this;
	}

	void Start()
	{
		InitializePurchasing();
	}

	public void InitializePurchasing()
	{
		isInitializing = true;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(GameIDs.IN_APP_IDs[0], ProductType.Consumable);
		builder.AddProduct(GameIDs.IN_APP_IDs[1], ProductType.NonConsumable);
		// Initialization is asynchronous. Its success comes back later through OnInitialized on
		// this same listener.
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		storeExtensions = extensions;
		isInitialized = true;
		isInitializing = false;
		if (InAppInitializationComplete != null)
		{
			InAppInitializationComplete(true);
		}
	}

	public void BuyProductID(string productId)
	{
		// storeController is set only in OnInitialized, so this needs initialization to have
		// finished first.
		storeController.InitiatePurchase(productId);
	}

	/// <summary>
	/// Owned products come back through ProcessPurchase; then OnRestorePurchaseComplete tells whether
	/// anything was restored.
	/// </summary>
	public void RestorePurchases()
	{
		// Cleared so that only an ad removal processed during this restore counts as restored.
		restoredProductId = null;
		storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
		{
			if (OnRestorePurchaseComplete != null)
			{
				// Both must hold. If the store reports success but no ad removal came through
				// ProcessPurchase, listeners get (false, null).
				OnRestorePurchaseComplete(result && restoredProductId != null, restoredProductId);
			}
		});
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string productId = e.purchasedProduct.definition.id;
		if (productId == GameIDs.IN_APP_IDs[1])
		{
			restoredProductId = productId;
			GamePlayController.SharedController().OnNoAdsInAppCompleted();
		}
		else if (productId == GameIDs.IN_APP_IDs[0])
		{
			GamePlayController.SharedController().OnExtraMovesInAppCompleted();
		}
		// Complete tells Unity IAP that the purchase is delivered, so the store does not send it
		// again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		GamePlayController.SharedController().HideLoadingPanels();
	}
}

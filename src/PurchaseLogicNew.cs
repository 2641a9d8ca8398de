using UnityEngine;
using System;

using UnityEngine.Purchasing;

public class PurchaseLogicNew : MonoBehaviour, IStoreListener
{
	protected Action<PurchaseResult, string> OnPurchaseComplete;
	protected Action<PurchaseResult, string> OnRestoreComplete;

	private static IExtensionProvider m_StoreExtensionProvider;
	private static IStoreController m_StoreController = null;

	private static PurchaseLogicNew _instance;

	private ScreenBuyBlock block;

	public delegate void StoreUnlockUpdate( bool success, bool skipLogs = false );
	public static event StoreUnlockUpdate storeUnlockUpdateEvent;

	private string _premiumProductIdentifier = "unlockad";

	/////////////////////////////////////////////////////////////////////

	public bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/////////////////////////////////////////////////////////////////////

	public string LocalizedPrice { get; private set; }
	public string LocalizedDescription { get; private set; }

	/////////////////////////////////////////////////////////////////////

	public static PurchaseLogicNew Instance {
		get {
			if( _instance == null )
				_instance = FindObjectOfType( typeof( PurchaseLogicNew ) ) as PurchaseLogicNew;
			return _instance;
		}
	}
	public void Initialize ( ScreenBuyBlock screenBuyBlock ) {
		block = screenBuyBlock;

		InitializePurchasing ();
	}

	protected void OnEventPurchase( PurchaseResult result, string id ) {
		switch( result ) {
		case PurchaseResult.Failed:
			Debug.Log( "IAP Failed" );
			if( storeUnlockUpdateEvent != null )
				storeUnlockUpdateEvent( false );
	
			string _failMessage = I2.Loc.LocalizationManager.GetTermTranslation("purchase_error_network");
			string _failTitle = I2.Loc.LocalizationManager.GetTermTranslation("purchase_error_title");
			string _failButon = I2.Loc.LocalizationManager.GetTermTranslation("purchase_error_close");
			NPBinding.UI.ShowAlertDialogWithSingleButton(_failTitle, _failMessage, _failButon, (_buttonPressed) => { Debug.Log("Alert dialog closed"); });
			break;
		case PurchaseResult.Purchased:
			Debug.Log( "IAP success" );
			if( storeUnlockUpdateEvent != null )
				storeUnlockUpdateEvent( true );

			string _successMessage = I2.Loc.LocalizationManager.GetTermTranslation("purchase_success_ads");
			string _successTitle = I2.Loc.LocalizationManager.GetTermTranslation("purchase_success_title");
			string _successButon = I2.Loc.LocalizationManager.GetTermTranslation("purchase_success_close");
			NPBinding.UI.ShowAlertDialogWithSingleButton(_successTitle, _successMessage, _successButon, (_buttonPressed) => { Debug.Log("Alert dialog closed"); });
			break;
		default:
			Debug.Log( "IAP do nothing " + result.ToString() );
			break;
		}
	}

	/////////////////////////////////////////////////////////////////////

	public bool HasUnlocked {
		get {
			return PlayerPrefs.GetInt( "UNLOCKED_AD", 0 ) == 1 ? true : false;
		}
		set {
			PlayerPrefs.SetInt( "UNLOCKED_AD", value == true ? 1 : 0 );
		}
	}

	/////////////////////////////////////////////////////////////////////

	private void LoadingShow() {
		block.Show();
		Handheld.SetActivityIndicatorStyle( AndroidActivityIndicatorStyle.Small );
		Handheld.StartActivityIndicator();
	}
	private void LoadingHide() {
		block.Hide();
		Handheld.StopActivityIndicator();
	}

	/////////////////////////////////////////////////////////////////////

	public void PurchaseUnlockAds() {
		BuyProductID( _premiumProductIdentifier );
	}

	/////////////////////////////////////////////////////////////////////

	private void InitializePurchasing() {
		// If we have already connected to Purchasing ...
		if( IsInitialized() ) {
			return;
		}

		// Events
		OnPurchaseComplete += OnEventPurchase;
		OnRestoreComplete += OnEventPurchase;

		// Create a builder, first passing in a suite of Unity provided stores.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		builder.AddProduct( _premiumProductIdentifier, ProductType.NonConsumable );

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	/////////////////////////////////////////////////////////////////////

	private void BuyProductID( string productId ) {
		// If Purchasing has been initialized ...
		if( IsInitialized() ) {
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID( productId );

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if( product != null && product.availableToPurchase ) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

				LoadingShow();

				m_StoreController.InitiatePurchase( product );
			} else {
				Debug.Log( "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase" );

				if( OnPurchaseComplete != null )
					OnPurchaseComplete( PurchaseResult.Failed, "Not purchasing product, either is not found or is not available for purchase" );
			}
		}
		// Otherwise ...
		else {
			if( OnPurchaseComplete != null )
				OnPurchaseComplete( PurchaseResult.Failed, "IAP not initialized" );
		}
	}

	/////////////////////////////////////////////////////////////////////

	/// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	/// Apple currently requires explicit purchase restoration for IAP.
	public void RestorePurchases() {
		// If Purchasing has not yet been set up ...
		if( IsInitialized() == false ) {
			Debug.Log( "RestorePurchases FAIL. Not initialized." );

			if( OnRestoreComplete != null )
				OnRestoreComplete( PurchaseResult.Failed, "IAP not initialized" );
			return;
		}

		// If we are running on an Apple device ... 
		if( UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == RuntimePlatform.OSXPlayer ) {
			// ... begin restoring purchases
			Debug.Log( "RestorePurchases started ..." );

			LoadingShow();

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions( ( result ) => {
				if( OnRestoreComplete != null )
					OnRestoreComplete( PurchaseResult.None, result.ToString() );
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log( "RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore." );
			} );
		}
		// Otherwise ...
		else {
			Debug.Log( "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform );

			if( OnRestoreComplete != null )
				OnRestoreComplete( PurchaseResult.Failed, "Restore purhcases not supported on this platform" );
		}
	}

	/////////////////////////////////////////////////////////////////////

	//
	// IStoreListener
	//

	public void OnInitialized( IStoreController controller, IExtensionProvider extensions ) {
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		Product ad = m_StoreController.products.WithID( _premiumProductIdentifier );
		if( ad != null ) {
			LocalizedPrice = ad.metadata.localizedPriceString;
			LocalizedDescription = ad.metadata.localizedDescription;
		}
	}

	public void OnInitializeFailed( InitializationFailureReason error ) {
		Debug.Log( "OnInitializeFailed InitializationFailureReason:" + error );

		if( OnPurchaseComplete != null )
			OnPurchaseComplete( PurchaseResult.Failed, "Initialize failed: " + error );
	}

	public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args ) {
		LoadingHide();

		if( String.Equals( args.purchasedProduct.definition.id, _premiumProductIdentifier, StringComparison.Ordinal ) ) {
			Debug.Log( string.Format( "ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id ) );

			// Premium purchase
			AwardPremiumItems();
		
			if( OnPurchaseComplete != null )
				OnPurchaseComplete( PurchaseResult.Purchased, args.purchasedProduct.definition.storeSpecificId );
		}
		// Otherwise ... 
		else {
			Debug.Log( string.Format( "ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id ) );

			if( OnPurchaseComplete != null )
				OnPurchaseComplete( PurchaseResult.Failed, "Id: " + args.purchasedProduct.definition.id );
		}

		return PurchaseProcessingResult.Complete;
	}

	/////////////////////////////////////////////////////////////////////

	private void AwardPremiumItems() {
		PlayerPrefs.SetInt( "UNLOCKED_AD", 1 );
	}

	public void OnPurchaseFailed( Product product, PurchaseFailureReason failureReason ) {
		LoadingHide();

		Debug.Log( string.Format( "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason ) );

		if( OnPurchaseComplete != null )
			OnPurchaseComplete( PurchaseResult.Failed, "Reason: " + failureReason.ToString() );
	}
}

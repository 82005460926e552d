/*
 * Connects the game to Unity IAP for five consumable coin packs and turns each completed purchase
 * into coins granted through StoreManager. Awake registers the products, starts purchasing
 * initialization and activates Google Play Games. OnInitialized then stores the controller and the
 * extension provider that Purchase and RestorePurchases need. A purchase flows from Purchase with
 * a short coin key, to the store's ProcessPurchase callback, to
 * updateForTransactionWithIdentifier, which maps the product ID to a coin amount.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPController : MonoBehaviour, IStoreListener
{

	/// <summary>
	/// Null until OnInitialized runs. Purchase returns without doing anything while it is null, and
	/// Start uses it to detect an earlier initialization.
	/// </summary>
	private IStoreController controller;                                                        //在OnInitialized可捕获到
	public static IAPController s_instance = null;

	public static string identifier1 = "com.norvazo.peipei.penguin.travel.10";
	public static string	identifier2 = "com.norvazo.peipei.penguin.travel.55";
	public static string	identifier3 = "com.norvazo.peipei.penguin.travel.110";
	public static string	identifier4 = "com.norvazo.peipei.penguin.travel.220";
	public static string	identifier5 = "com.norvazo.peipei.penguin.travel.570";

	/// <summary>
	/// Searches the scene the first time it is read, because s_instance is not assigned anywhere
	/// else in this class.
	/// </summary>
	public static IAPController Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<IAPController>();
			}
			return s_instance;
		}
	}

	void Awake(){
		// Keeps the store listener alive across scenes, so purchase callbacks still have a
		// receiver after a scene change.
		DontDestroyOnLoad(this);
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);
		// Define our products.
		builder.AddProduct(identifier1, ProductType.Consumable);                                   //定义存在的商品ID 和类别
		builder.AddProduct(identifier2, ProductType.Consumable);
		builder.AddProduct(identifier3, ProductType.Consumable);
		builder.AddProduct(identifier4, ProductType.Consumable);
		builder.AddProduct(identifier5, ProductType.Consumable);

		UnityPurchasing.Initialize(this, builder);                                                 //初始化
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build());
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)         //初始化成功
	{
		this.controller = controller;
		this.extensions = extensions;


		foreach (var product in controller.products.all)                                           //查看当前存在的商品、详情
		{
			if (product.availableToPurchase)
			{
				string[] status = {
					product.metadata.localizedTitle,
					product.metadata.localizedDescription,
					product.metadata.isoCurrencyCode,
					product.metadata.localizedPrice.ToString (),
					product.metadata.localizedPriceString
				};
			}
		}
	}

	/// <summary>
	/// Only the unknown-app case is logged, and the other reasons are ignored.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)                               //初始化失败
	{
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			//关闭应用商店或已损坏，设置中要切换到谷歌账户
			break;
		case InitializationFailureReason.NoProductsAvailable:
			//没有可用商品，不做处理
			break;
		}

	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)                                  //购买失败调用此方法
	{
		Debug.Log("Purchase failed: " + i.definition.id);
		Debug.Log(p);
	}

	/// <summary>
	/// Returning Complete tells Unity IAP the consumable is finished, so the coins must be granted
	/// before returning, which the call above does.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)                                 //购买成功调用此方法
	{
		updateForTransactionWithIdentifier(e.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}

	// 购买成功后会type效果赋值
	public void updateForTransactionWithIdentifier(string productIdentifier)
	{

		// Each product ID grants the coin count that ends its identifier, so identifier3 gives 110
		// coins; an unknown ID grants nothing.
		if (productIdentifier == identifier1) {
			BuyOver (10);
		}
		else if(productIdentifier == identifier2) {
			BuyOver(55);
		}
		else if(productIdentifier == identifier3) {
			BuyOver(110);
		}
		else if(productIdentifier == identifier4) {
			BuyOver(220);
		}

		else if(productIdentifier == identifier5) {
			BuyOver(570);
		}
	}


	public void BuyOver(int coin){
		StoreManager.instance.GetIAPCoinReturn (coin);
	}


	public void Purchase(string CONSUMABLE_PRODUCT_ID)                                               //购买操作
	{
		if (controller == null)                                                                      //商店未初始化
			return;
		// The keys coin10, coin55, coin110, coin220 and coin570 map to identifier1 through
		// identifier5, and any other key does nothing.
		if (CONSUMABLE_PRODUCT_ID == "coin10") {
			controller.InitiatePurchase(identifier1);
		}
		else if (CONSUMABLE_PRODUCT_ID == "coin55") {
			controller.InitiatePurchase(identifier2);
		}
		else if (CONSUMABLE_PRODUCT_ID == "coin110") {
			controller.InitiatePurchase(identifier3);
		}
		else if (CONSUMABLE_PRODUCT_ID == "coin220") {
			controller.InitiatePurchase(identifier4);
		}
		else if (CONSUMABLE_PRODUCT_ID == "coin570") {
			controller.InitiatePurchase(identifier5);
		}
	}

	public void RestorePurchases()                                                                  //恢复内购
	{
		// The callback is created once and kept in a static field. Restoring goes through the
		// Apple extension, so OnInitialized must have set extensions first.
		if(restoreAction == null)
		{
			restoreAction = delegate (bool result){
				if (result) {
				}
			};
		} 
		extensions.GetExtension<IAppleExtensions> ().RestoreTransactions (restoreAction);

	}

	// Use this for initialization
	void Start () {
		// Start repeats the Awake setup only when no controller has been stored by the time it
		// runs.
		if (controller != null)                                                                      //Awake已初始化
			return;
		var module = StandardPurchasingModule.Instance();                                                //初始化购买模块
		var builder = ConfigurationBuilder.Instance(module);
		builder.AddProduct(identifier1, ProductType.Consumable);                                        //定义存在的商品ID 和类别
		builder.AddProduct(identifier2, ProductType.Consumable);
		builder.AddProduct(identifier3, ProductType.Consumable);
		builder.AddProduct(identifier4, ProductType.Consumable);
		builder.AddProduct(identifier5, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);                                                      //初始化

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Shared by all instances and built the first time RestorePurchases runs.
	/// </summary>
	private static Action<bool> restoreAction;
	private IExtensionProvider extensions;
}

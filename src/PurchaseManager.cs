/*
 * Wraps the in-app purchase plugin behind one persistent instance. Start subscribes to the
 * connection event and initializes billing; a purchase or restore requested before connection is
 * remembered in flags and replayed from the connection callback. Each event handler unsubscribes
 * itself when it fires, so every purchase or restore subscribes again. Successful purchases are
 * passed to the skills store or level-select screen, and successful restores also write ownership
 * flags through SaveData before refreshing the open screen.
 */
using UnityEngine;

// Intialize In-App Purchases
public class PurchaseManager : MonoBehaviour
{
    private static PurchaseManager _instance;
    /// <summary>
    /// Static, so the connection state carries across scenes and can be read without the instance.
    /// </summary>
    public static bool isConnected;
	/// <summary>
	/// CallPurchaseAfterInit and CallRestore hold requests made before billing connected;
	/// product_id is the product to buy once it does.
	/// </summary>
	bool CallPurchaseAfterInit;
	bool CallRestore;
	string product_id = string.Empty;

	public static string twoweaponsID = "twoweapons_product";
	public static string forestID = "forest_product";
	public static string icelandID = "iceland_product";
	
    public static PurchaseManager instance
    {
        get
        {
            // On first access with no instance, creates a GameObject with this component and keeps
            // it across scene loads.
            if (_instance == null)
            {
                GameObject go = new GameObject();
                _instance = go.AddComponent<PurchaseManager>();
                DontDestroyOnLoad(go);
            }

            return _instance;
        }
    }
	
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			// A second copy destroys itself, so the first keeps its flags and subscriptions.
			if(this != _instance)
				Destroy(this.gameObject);
		}
    }

    void OnLevelWasLoaded(int level)
    {
        // Pending purchase and restore requests are dropped on every scene change, so they are not
        // replayed on a different screen.
        CallPurchaseAfterInit = false;
        CallRestore=false;
    }

    public void Start()
    {
        // Start is also called again from MakePurchase and RestorePurchaces when not connected,
        // which retries initialization.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
        SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
    }

    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // Unsubscribes first, so this subscription handles only one connection result.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
        if (result.isSuccess)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Connected");

            isConnected = true;
            if(CallPurchaseAfterInit)
            {
                // Replays the purchase requested before connection, using the product stored by
                // MakePurchase.
                makePurchase(product_id);
                CallPurchaseAfterInit = false;
            }

            if (CallRestore)
            {
                RestorePurchaces();
                CallRestore = false;
            }
        }
        else
        {
            isConnected = false;
            if (Debug.isDebugBuild)
                Debug.Log("Failed to connect");
        }
    }

    public void MakePurchase(string product)
    {
        if (isConnected)
            makePurchase(product);
        else
        {
            product_id = product;
            CallPurchaseAfterInit = true;
            Start();
        }
    }

    void makePurchase(string product)
    {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;

        SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(product);
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Product " + result.product.id + " purchase Success");
            
            // string.Compare returning 0 means an exact match; the two-weapons product goes to the
            // skills store and any other id to the level-select screen, each only if that screen
            // exists.
            if(string.Compare(result.product.id, twoweaponsID)==0)
            {
                if(SkillsStoreManager.instance!=null)
                    SkillsStoreManager.instance.SuccesPurchase();
            }
            else
            {
                if(LevelsUI.instance != null)
                    LevelsUI.instance.SuccesPurchase(result.product.id);
            }
        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("Product " + result.product.id + " purchase Failed");
        }
    }

    public void RestorePurchaces()
    {
        if(isConnected)
        {
            UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction += OnRestorePurchases;
            SA_Singleton<UM_InAppPurchaseManager>.Instance.RestorePurchases();
        }
        else
        {
            CallRestore = true;
            Start();
        }
    }

    void OnRestorePurchases(UM_BaseResult result)
    {
        UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction -= OnRestorePurchases;
        if (result.IsSucceeded)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Product ");

            // Each owned product sets its flag to 1; a product not reported owned leaves its
            // earlier flag as it was, so a restore never clears ownership.
            if (CheckPurchase(twoweaponsID)) {
                SaveData.instance.SetSave(Prefs.WeaponPurchase, 1);
            }
			
			if (CheckPurchase(forestID)) {
                SaveData.instance.SetSave(Prefs.ForestPurchase, 1);
            }
			
			if (CheckPurchase(icelandID)) {
                SaveData.instance.SetSave(Prefs.IcelandPurchase, 1);
            }
            
			
			// Refreshes whichever store screen is loaded, so it picks up the flags just saved.
			if (Application.loadedLevelName ==  Scenes.SkillsStore)
			{
				if(SkillsStoreManager.instance!=null)
				SkillsStoreManager.instance.Initialization();
			}
			else
            {
                if(LevelsUI.instance != null)
                    LevelsUI.instance.CheckItemsForPurchase();
            }
        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("Failed Restore");
        }
    }

    public static bool CheckPurchase(string id)
    {
        // Returns false when the plugin singleton is missing, so callers treat that as not
        // purchased.
        if (SA_Singleton<UM_InAppPurchaseManager>.instance == null)
            return false;
        return SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased(id);
    }

}

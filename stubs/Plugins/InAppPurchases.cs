// Stand-in for the in-app purchase plug-in behind PurchaseManager. It connects at once and answers every
// purchase unpaid: nothing is owned unless a test's own call marks a product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : WPN_Singletone<T> where T : MonoBehaviour
{
	public static T Instance { get { return instance; } }
}

public class UM_BaseResult
{
	public bool IsSucceeded;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BaseResult> OnPurchasesRestoreFinishedAction;

	static readonly HashSet<string> paid = new HashSet<string>();

	/// <summary>For tests only: the store answers this product paid from now on.</summary>
	public static void MarkPaidForTest(string productId)
	{
		paid.Add(productId);
	}

	public static void ClearPaidForTest()
	{
		paid.Clear();
	}

	public void Init()
	{
		if (OnBillingConnectFinishedAction != null)
			OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
	}

	public void Purchase(string productId)
	{
		Debug.Log("store: purchase " + productId + (paid.Contains(productId) ? " paid" : " not paid"));
		if (OnPurchaseFlowFinishedAction != null)
			OnPurchaseFlowFinishedAction(new UM_PurchaseResult { isSuccess = paid.Contains(productId), product = new UM_InAppProduct { id = productId } });
	}

	public void RestorePurchases()
	{
		Debug.Log("store: restore, " + paid.Count + " owned");
		if (OnPurchasesRestoreFinishedAction != null)
			OnPurchasesRestoreFinishedAction(new UM_BaseResult { IsSucceeded = true });
	}

	public bool IsProductPurchased(string productId)
	{
		return paid.Contains(productId);
	}
}

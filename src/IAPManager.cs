/*
 * Lazily created singleton, not a MonoBehaviour, that forwards initialization, purchases and
 * restores to the Prime31 IAP plugin and reports results through three static events. InitIAP
 * silently returns unless it gets Android SKUs and a non-empty secret; otherwise it initializes
 * the plugin and requests product data, raising OnIAPInitialized when the list arrives. Purchases
 * go to the store only on iPhone and Android; in the editor they report success at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Prime31;

public class IAPManager
{
    /// <summary>
    /// Set true when the product data callback runs.
    /// </summary>
    private bool						m_isInit;


    private static IAPManager			_instance;

    /// <summary>
    /// Private, so instances come only from SharedInstance.
    /// </summary>
    private IAPManager()
    {
        m_isInit = false;
    }
        
    public static string ClassName
    {
        get
        {
            return "IAPManager";
        }
    }

    public static IAPManager SharedInstance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new IAPManager();
            }

            return _instance;
        }
    }

    public void InitIAP(List<string> iOSProductIDs, List<string> androidSKUs, string androidIAPSecret)
    {
        // iOS product IDs are not checked here but are converted with ToArray below, so they must
        // not be null.
        if(androidSKUs == null || androidSKUs.Count == 0 || androidIAPSecret == null || androidIAPSecret.Equals(string.Empty))
        {
            return;
        }

		IAP.init (androidIAPSecret);
		IAP.requestProductData (iOSProductIDs.ToArray(), androidSKUs.ToArray(), (List<IAPProduct> productList) => {
			Utils.logObject (productList);
			m_isInit = true;
			if (OnIAPInitialized != null) {
				OnIAPInitialized ();
			}
		});
    }



    public void PurchaseConsumableItem(string productID)
    {

        // On a platform that is neither a device store nor the editor, neither branch runs and no
        // event fires.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
			IAP.purchaseConsumableProduct (productID, (bool didSucceed, string error) => {
				if(OnProductPurchased != null) {
					// The final true marks a consumable; the non-consumable path passes false, so
					// one handler can tell them apart.
					OnProductPurchased(productID, didSucceed, error, true);
				}
			});
        }
        else if(Application.isEditor)
        {
            if (OnProductPurchased != null)
            {
                OnProductPurchased(productID, true, string.Empty, true);
            }
            
        }
    }

    public void PurchaseNonConsumableItem(string productID)
    {
        Debug.Log("Purchase non: "+productID);
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Purchasing...");
			IAP.purchaseNonconsumableProduct (productID, (bool didSucceed, string error) => {
                Debug.Log("Purchase non response: "+productID+" "+didSucceed);
				if(OnProductPurchased != null) {
					OnProductPurchased(productID, didSucceed, error, false);
				}
			});
        }
        else if(Application.isEditor)
        {
            if (OnProductPurchased != null)
            {
                OnProductPurchased(productID, true, string.Empty, false);
            }
        }
    }
	
    public void RestoreNonConsumableItem() {
		// Raises OnProductRestored with each product ID the plugin's callback passes.
		IAP.restoreCompletedTransactions ((string productID) => {
			if(OnProductRestored != null) {
				OnProductRestored(productID);
			}
		});
    }

    public delegate void IAPInitialized();

    /// <summary>
    /// Static events, so subscribers attach without going through SharedInstance.
    /// </summary>
    public static event IAPInitialized OnIAPInitialized;

    public delegate void ProductRestored(string productID);

    public static event ProductRestored OnProductRestored;

    public delegate void ProductPurchased(string productID, bool result, string error, bool isConsumable);

    public static event ProductPurchased OnProductPurchased;




}

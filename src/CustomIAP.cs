using Billing;
using UnityEngine;

/// <summary>
/// In-app purchases through the store. Buying or restoring the remove-ads product turns ads off
/// through the GameScript on the same object.
/// </summary>
public class CustomIAP : MonoBehaviour
{
    public string removeAdsProductId = "com.telbetor.hop.remove_ads";

    public void Purchase(string productId)
    {
        BillingStore.Purchase(productId, bought =>
        {
            if (bought)
            {
                Deliver(productId);
            }
        });
    }

    public void Restore()
    {
        BillingStore.Restore(productId => Deliver(productId));
    }

    void Deliver(string productId)
    {
        if (productId == removeAdsProductId)
        {
            GetComponent<GameScript>().RemoveAds();
        }
    }
}

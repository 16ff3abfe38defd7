/*
 * A lazily created purchase helper. It copies store prices when created and, when a purchase
 * reports payment, adds diamonds to the balance. Either way it clears the shop's loading state.
 */
using System.Collections.Generic;

public class IAPManager
{
    private static IAPManager mInstance;
    public static IAPManager instance
    {
        get { return mInstance ?? (mInstance = new IAPManager()); }
    }

    public Dictionary<string, string> listItem = new Dictionary<string, string>(Store.Prices);

    public void PurchaseProduct(string productId)
    {
        Store.Purchase(productId, (id, paid) =>
        {
            if (paid)
            {
                // The amount is whatever follows the "diamond" prefix, so "diamond100" adds 100.
                // Ids in any other form make int.Parse throw.
                Util.SetCurrentDiamond(Util.GetCurrentDiamond() + int.Parse(id.Substring("diamond".Length)));
            }
            PanelShop.instance.CancelLoading();
        });
    }
}

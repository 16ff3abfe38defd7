/*
 * Shop row for a real-money diamond pack. Start maps itemID to the pack's diamond count for
 * display and takes the price text from IAPManager.instance.listItem. Click shows the shop's
 * loading overlay before handing the product id to IAPManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonItemInApp : MonoBehaviour {
    public UILabel total;
    public UILabel price;
    public string itemID;
    private int diamond;

    static Dictionary<string,int> anw;

    // Use this for initialization
    void Start () {
        // An itemID that matches no case leaves diamond at 0, so the row shows "0" and keeps
        // whatever price text it already had.
        switch(itemID) {
            case "diamond120":
            diamond = 120;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond780":
            diamond = 780;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond1270":
            diamond = 1270;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond2580":
            diamond = 2580;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond4990":
            diamond = 4990;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond6610":
            diamond = 6610;
            price.text = IAPManager.instance.listItem[itemID];
            break;

            case "diamond13010":
            diamond = 13010;
            price.text = IAPManager.instance.listItem[itemID];
            break;
        }

        total.text = diamond.ToString();
    }

    public void Click() {
        Debug.Log("purchase " + itemID);
        PanelShop.instance.OnShowLoading();
        IAPManager.instance.PurchaseProduct(itemID);
    }
}

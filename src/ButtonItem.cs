/*
 * One shop row for a consumable bonus item. Init takes the localized name, diamond price and pack
 * size from the ItemType and shows them with the owned count read from PlayerPrefs; it runs on
 * every enable. Click opens PanelShop's shared confirmation view when the balance covers the
 * price, and its failure popup otherwise. OnBought adds one pack to the stored count, deducts the
 * price and refreshes the shop's diamond labels.
 */
using UnityEngine;

public class ButtonItem : MonoBehaviour {
    public UILabel nameTxt;
    public UILabel priceTxt;
    public UILabel totalTxt;
    public UILabel currentTxt;
    public UISprite icon;
    public ItemType type;
    private int price;
    private int total;
    private int current;

    /// <summary>
    /// The member name, not its number, becomes part of the PlayerPrefs key "ItemCurent_" + type
    /// (for example "ItemCurent_X2"). ButtonItemSelect reads the same key, so renaming a member
    /// orphans saved counts.
    /// </summary>
    public enum ItemType {
        X2 = 0,
        INFINITY = 1,
        CONTINUE = 2,
        HELP = 3,
        DRONE = 4,
        SPEED_UP = 5,
    }

    public void Init() {
        switch(type) {
            case ItemType.X2:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_double_dropped_money;
                price = 300;
                total = 10;
            break;

            case ItemType.DRONE:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_call_drone_support;
                price = 100;
                total = 5;
            break;

            case ItemType.HELP:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_call_friends_support;
                price = 100;
                total = 3;
            break;

            case ItemType.INFINITY:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_infinity_bullet;
                price = 300;
                total = 10;
            break;

            case ItemType.CONTINUE:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_one_time_revival;
                price = 500;
                total = 10;
            break;

            case ItemType.SPEED_UP:
                nameTxt.text = LocalizationManager.Instance.TextInGame.bonus_shop_increase_movement_speeds;
                price = 100;
                total = 10;
            break;
        }
        current = PlayerPrefs.GetInt("ItemCurent_" + type, 0);

        priceTxt.text = price.ToString();
        totalTxt.text = "X" + total;
        currentTxt.text = current.ToString();
    }

    public void OnBought() {
        if(price <= Util.GetCurrentDiamond()) {
            // The balance is checked again at purchase time, so this path never takes the stored
            // balance below zero. With X2 (price 300, pack 10), 5 owned and 400 diamonds, the
            // count becomes 15 and the balance 100.
            current += total;
            PlayerPrefs.SetInt("ItemCurent_" + type, current);

            Util.SetCurrentDiamond(Util.GetCurrentDiamond() - price);
            PanelShop.instance.ResetDiamond();
        }
    }

    void OnEnable() {
        Init();
    }

    public void Click() {
        if(price <= Util.GetCurrentDiamond()) {
            PanelShop.instance.confirmView.GetComponent<PurchaseConfirm>().Init(type);
            PanelShop.instance.confirmView.SetActive(true);
        } else {
            PanelShop.instance.OnShowFail();
        }
    }
}

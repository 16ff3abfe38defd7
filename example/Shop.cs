/*
 * Builds the bonus shop panel: a view with item and diamond tabs, one buy row per item type, one
 * in-app pack per Store.Prices key, and confirm, loading and failure views. Its buttons call back
 * into the shop, the confirm view or each row. The confirm view receives the same row array, and
 * the shop keeps the menu's diamond label.
 */
using System;
using UnityEngine;

public static class Shop
{
    public static GameObject Build(Transform parent, UILabel diamondMenu, ButtonItem.ItemType[] items)
    {
        var shop = Ui.Add<PanelShop>("BonusShop", parent, false);
        var s = shop.transform;
        shop.diamondMenu = diamondMenu;
        shop.shopView = Ui.Go("ShopView", s);
        var v = shop.shopView.transform;
        shop.diamond = Ui.Label("LbShopDiamond", v);
        // The tab markers start with the item tab's marker shown and the diamond tab's marker
        // created with the false flag.
        shop.tabs = new[]
        {
            Ui.Go("TabItemOn", Ui.Button("TabItem", v, shop.OnItemClick).transform),
            Ui.Go("TabDiamondOn", Ui.Button("TabDiamond", v, shop.OnDiamondClick).transform, false),
        };
        Ui.Button("BtnCloseShop", v, shop.OnClose);
        shop.itemView = Ui.Go("ItemView", v);
        var rows = Array.ConvertAll(items, type =>
        {
            // Rows are named after their type, so X2 becomes BuyX2.
            var row = Ui.Add<ButtonItem>("Buy" + type, shop.itemView.transform);
            row.type = type;
            row.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row.Click));
            row.nameTxt = Ui.Label("LbName", row.transform);
            row.priceTxt = Ui.Label("LbPrice", row.transform);
            row.totalTxt = Ui.Label("LbTotal", row.transform);
            row.currentTxt = Ui.Label("LbCurrent", row.transform);
            return row;
        });
        shop.diamonView = Ui.Go("DiamondView", v, false);
        // Each pack takes its product id as both its object name and its itemID. The view gets no
        // packs if Store.Prices has no keys.
        foreach (var id in Store.Prices.Keys)
        {
            var pack = Ui.Add<ButtonItemInApp>(id, shop.diamonView.transform);
            pack.itemID = id;
            pack.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(pack.Click));
            pack.total = Ui.Label("LbGems", pack.transform);
            pack.price = Ui.Label("LbPrice", pack.transform);
        }

        var confirm = Ui.Add<PurchaseConfirm>("ConfirmView", s, false);
        shop.confirmView = confirm.gameObject;
        // The confirm view gets the buy rows in the same order as items.
        confirm.items = rows;
        confirm.nameTxt = Ui.Label("LbConfirmName", confirm.transform);
        Ui.Button("BtnBuyOK", confirm.transform, confirm.OnOK);
        Ui.Button("BtnBuyCancel", confirm.transform, confirm.OnCancel);
        shop.loadingView = Ui.Go("LoadingView", s, false);
        shop.purchaseFail = Ui.Go("PurchaseFail", s, false);
        Ui.Button("BtnFailOK", shop.purchaseFail.transform, shop.OnCancelFail);
        return shop.gameObject;
    }
}

/*
 * Shop panel reached through the static instance. ButtonItem and ButtonItemInApp use it to open
 * its confirmation, loading and failure views and to refresh its diamond labels. Enabling the
 * panel hides the confirmation view and shows the shop view. OnItemClick and OnDiamondClick switch
 * between the item and diamond tabs at tabs[0] and tabs[1].
 */
using UnityEngine;

public class PanelShop : MonoBehaviour {
    public static PanelShop instance;
    public UILabel diamond;
    public UILabel diamondMenu;
    public GameObject[] tabs;
    public GameObject itemView;
    public GameObject diamonView;
    public GameObject shopView;
    public GameObject confirmView;
    public GameObject loadingView;
    public GameObject purchaseFail;

    void Awake() {
        instance = this;
        diamondMenu.text = Util.GetCurrentDiamond().ToString();
    }

    void OnEnable() {
        ResetDiamond();
        confirmView.SetActive(false);
        shopView.SetActive(true);
    }

    public void OnClose() {
        gameObject.SetActive(false);
    }

    public void OnItemClick() {
        tabs[0].SetActive(true);
        tabs[1].SetActive(false);
        itemView.SetActive(true);
        diamonView.SetActive(false);
    }

    public void OnDiamondClick() {
        tabs[1].SetActive(true);
        tabs[0].SetActive(false);
        itemView.SetActive(false);
        diamonView.SetActive(true);
    }

    public void OnShowLoading() {
        loadingView.SetActive(true);
    }

    public void CancelLoading() {
        // The balance is reloaded before the loading overlay is hidden, so the labels reflect any
        // change made by the purchase.
        ResetDiamond();
        loadingView.SetActive(false);
    }

    public void OnShowFail() {
        purchaseFail.SetActive(true);
    }

    public void OnCancelFail() {
        purchaseFail.SetActive(false);
    }

    public void ResetDiamond() {
        diamond.text = Util.GetCurrentDiamond().ToString();
        diamondMenu.text = Util.GetCurrentDiamond().ToString();
    }
}

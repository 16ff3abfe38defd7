using UnityEngine;

public class PurchaseConfirm : MonoBehaviour
{
    public ButtonItem[] items;
    public UILabel nameTxt;

    private ButtonItem item;

    public void Init(ButtonItem.ItemType type)
    {
        item = System.Array.Find(items, row => row.type == type);
        nameTxt.text = item.nameTxt.text;
    }

    public void OnOK()
    {
        item.OnBought();
        item.Init();
        gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
    }
}

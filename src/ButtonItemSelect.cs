/*
 * Toggle for choosing an owned bonus item. Init reads the count that ButtonItem stores in
 * PlayerPrefs, disables the UIButton when none are owned, clears any earlier selection, and shows
 * the localized name and the count. OnChoose flips the selection, its marker and the name colour,
 * and IsSelect exposes the result.
 */
using UnityEngine;

public class ButtonItemSelect : MonoBehaviour {
    public ButtonItem.ItemType type;
    private bool isSelect;
    public GameObject select;
    public UILabel total;
    public UILabel name;
    private int current;

    public bool IsSelect {
        get {
            return isSelect;
        }
    }

    public void Init() {
        current = PlayerPrefs.GetInt("ItemCurent_" + type, 0);

        // A count of 0 disables the UIButton, so an item the player does not own cannot be picked
        // with a click.
        if(current == 0)
            GetComponent<UIButton>().isEnabled = false;
        else
            GetComponent<UIButton>().isEnabled = true;
        // Init also activates the object and always starts unselected, so calling it again drops a
        // choice made earlier.
        isSelect = false;
        gameObject.SetActive(true);
        select.SetActive(isSelect);
        switch(type) {
            case ButtonItem.ItemType.X2:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_double_dropped_money;
            break;

            case ButtonItem.ItemType.DRONE:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_call_drone_support;
            break;

            case ButtonItem.ItemType.HELP:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_call_friends_support;
            break;

            case ButtonItem.ItemType.INFINITY:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_infinity_bullet;
            break;

            case ButtonItem.ItemType.CONTINUE:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_one_time_revival;
            break;

            case ButtonItem.ItemType.SPEED_UP:
                name.text = LocalizationManager.Instance.TextInGame.bonus_shop_increase_movement_speeds;
            break;
        }

        total.text = current.ToString();
        name.color = Color.white;
    }

    public void OnChoose() {
        isSelect = !isSelect;
        select.SetActive(isSelect);

        if(isSelect) {
            // A selected name turns pale yellow; deselecting returns it to white, the same colour
            // Init sets.
            name.color = new Color32(255, 241, 124, 255);
        } else {
            name.color = Color.white;
        }
    }
}

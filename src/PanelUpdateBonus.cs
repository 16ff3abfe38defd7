/*
 * "What's new" popup whose localized texts are rebuilt each time it is enabled. They include a
 * six-line list of bonus items, each marked "x 3"; the list is only text. Confirming hides the
 * popup and then runs the daily login check through DailyGiftManager.
 */
using UnityEngine;

public class PanelUpdateBonus : MonoBehaviour {
    public static PanelUpdateBonus instance;
    public UILabel lbTitle;
    public UILabel lbUpdate;
    public UILabel lbBonus1;
    public UILabel lbBonus2;
    public UILabel lbConfirm;

	void Awake () {
        // Same single-instance rule as PanelLoginBonus: a second copy removes only its own
        // component.
        if(instance == null)
            instance = this;
        else
            Destroy(this);
    }
    
    void OnEnable() {
        lbConfirm.text = LocalizationManager.Instance.TextInGame.done;
        lbTitle.text = LocalizationManager.Instance.TextInGame.whats_new_title;
        lbUpdate.text = LocalizationManager.Instance.TextInGame.whats_new_content;
        lbBonus1.text = LocalizationManager.Instance.TextInGame.bonus_update_content;
        lbBonus2.text = "1. " + LocalizationManager.Instance.TextInGame.bonus_shop_double_dropped_money + " x 3" + "\n2. " + LocalizationManager.Instance.TextInGame.bonus_shop_infinity_bullet + " x 3" 
            + "\n3. " + LocalizationManager.Instance.TextInGame.bonus_shop_one_time_revival + " x 3" 
            + "\n4. " + LocalizationManager.Instance.TextInGame.bonus_shop_call_friends_support + " x 3" 
            + "\n5. " + LocalizationManager.Instance.TextInGame.bonus_shop_call_drone_support + " x 3" 
            + "\n6. " + LocalizationManager.Instance.TextInGame.bonus_shop_increase_movement_speeds + " x 3";
    }

    public void ClickConfirm() {
        gameObject.SetActive(false);
        DailyGiftManager.instance.CheckTimeLogin();
    }
}

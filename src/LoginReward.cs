/*
 * One cell of the login bonus board, filled by PanelLoginBonus. The first Init labels a numbered
 * day cell; the second Init and InitOnly label the completion cell. Each shows the first gift's
 * amount. The active cell pulses through tweenColor until TurnOffEffect stops it. Received cells
 * get a white background, and locked ones a black background with a grey day label.
 */
using UnityEngine;

public class LoginReward : MonoBehaviour {
    public UISprite back;
    public TweenColor tweenColor;
    public UILabel lbAmount;
    public UISprite icon;
    public UILabel lbDay;

    private DailyGift myInfo;

    public void Init(int dayIndex, DailyGift info, bool received, bool active) {
        // Japanese puts the number before the localized day word; other languages put it after,
        // with a space. dayIndex is zero-based, so index 0 shows day 1.
        if (LocalizationManager.Instance.GetCurrentLanguage () == LanguageType.JAPANESE)
            lbDay.text = (dayIndex + 1) + "" + LocalizationManager.Instance.TextInGame.login_bonus_day;
        else
            lbDay.text = LocalizationManager.Instance.TextInGame.login_bonus_day + " " + (dayIndex + 1);
         
        myInfo = info;

        InitData();

        if(active) {
            tweenColor.enabled = true;
            lbDay.color = Color.white;
        }
        else {
            if(received) {
                back.color = Color.white;
                lbDay.color = Color.white;
            }  else {
                back.color = Color.black;
                lbDay.color = new Color32(120, 120, 120, 255);
            }
        }
    }

    public void Init(DailyGift info, bool active) {
        lbDay.text = LocalizationManager.Instance.TextInGame.login_bonus_complete;
        myInfo = info;
        InitData();
        if(active) {
            tweenColor.enabled = true;
            lbDay.color = Color.white;
        }
        else {            
            back.color = Color.black;
            lbDay.color = new Color32(120, 120, 120, 255);                 
        }
    }

    /// <summary>
    /// Same as the second Init, except the active case never enables tweenColor, so no pulse
    /// starts.
    /// </summary>
    public void InitOnly(DailyGift info, bool active) {
        lbDay.text = LocalizationManager.Instance.TextInGame.login_bonus_complete;
        myInfo = info;
        InitData();
        if(active) {
            lbDay.color = Color.white;
        }
        else {            
            back.color = Color.black;
            lbDay.color = new Color32(120, 120, 120, 255);                 
        }
    }

    public void InitData() {
        // Only the first gift detail is shown, so listGiftDetails must hold at least one entry.
        lbAmount.text = "x" + myInfo.listGiftDetails[0].amount;
    }

    public void TurnOffEffect() {
        if(tweenColor.isActiveAndEnabled) {
            Debug.Log("Turn off effect");
            tweenColor.enabled = false;
            back.color = Color.white;
        }
    }
}

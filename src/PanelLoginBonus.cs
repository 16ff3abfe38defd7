/*
 * Login bonus board holding one LoginReward per day plus a final completion cell, with a countdown
 * to the next bonus. Init builds the board with the current day pulsing, and InitOnly builds it
 * with no pulse. Both start the countdown coroutine, which stores its total and start time so
 * DisplayResetTime can later resume from the time left.
 */
using UnityEngine;
using System.Collections;
using System;

public class PanelLoginBonus : MonoBehaviour {
    public static PanelLoginBonus instance;
    public UILabel lbTitle;
    public UILabel lbStaticTitle;
    public UILabel lbNextBonus;
    public UILabel lbConfirm;

    public LoginReward[] rewards;

    private int totalResetTime;
    private float resetStartTime;

	void Awake () {
        // The first instance wins; a later copy destroys only this component and leaves its
        // GameObject in place.
        if(instance == null)
            instance = this;
        else
            Destroy(this);
    }

    public void Init(int rewardIndex, DailyGift[] listGifts, TimeSpan duration, DailyGift completeGift, bool complete) {
        lbTitle.text = LocalizationManager.Instance.TextInGame.login_bonus_title;
        lbStaticTitle.text = LocalizationManager.Instance.TextInGame.login_bonus_new_in;
        lbConfirm.text = LocalizationManager.Instance.TextInGame.done;
        StartCoroutine(IEDisplayResetTime((int)duration.TotalSeconds));
        // Cells are filled only when the gift list has exactly one entry per day cell, rewardIndex
        // falls within it and completeGift is set. Otherwise the titles and countdown still
        // update, but the cells keep their old state.
        if(listGifts != null  && listGifts.Length == rewards.Length - 1 && rewardIndex < listGifts.Length && completeGift != null) {
            for(int a = 0; a < rewards.Length - 1; a++) {
                // With 7 day cells and rewardIndex 2, cells 0 and 1 show as received, cell 2 as
                // received and pulsing, and cells 3 to 6 as locked.
                if(rewardIndex > a)
                    rewards[a].Init(a, listGifts[a], true, false);
                else if(rewardIndex < a)
                    rewards[a].Init(a, listGifts[a], false, false);
                else
                    rewards[a].Init(a, listGifts[a], true, true);
                
            
            }
            rewards[rewards.Length - 1].Init(completeGift, complete);
        }
        
    }

    public void InitOnly(int rewardIndex, DailyGift[] listGifts, TimeSpan duration, DailyGift completeGift, bool complete) {
        lbTitle.text = LocalizationManager.Instance.TextInGame.login_bonus_title;
        lbStaticTitle.text = LocalizationManager.Instance.TextInGame.login_bonus_new_in;
        lbConfirm.text = LocalizationManager.Instance.TextInGame.done;
        StartCoroutine(IEDisplayResetTime((int)duration.TotalSeconds));
        if(listGifts != null  && listGifts.Length == rewards.Length - 1 && rewardIndex < listGifts.Length && completeGift != null) {
            for(int a = 0; a < rewards.Length - 1; a++) {
                // Here the current day counts as received with no pulse, so with rewardIndex 2,
                // cells 0 to 2 look received and the rest locked.
                if(rewardIndex >= a)
                    rewards[a].Init(a, listGifts[a], true, false);
                else if(rewardIndex < a)
                    rewards[a].Init(a, listGifts[a], false, false);
            }
            rewards[rewards.Length - 1].InitOnly(completeGift, complete);
        }
        
    }

    public void DisplayResetTime() {
        // With 600 s stored at unscaled time 100 and a call at 250, the countdown resumes at 450
        // s. Once the remainder is 0 or less, the label shows zeros.
        StartCoroutine(IEDisplayResetTime(totalResetTime - (int)(Time.unscaledTime - resetStartTime)));
    }

    /// <summary>
    /// Runs on unscaled time, so it keeps counting when Time.timeScale changes.
    /// </summary>
    IEnumerator IEDisplayResetTime(int totalTime) {
        if (totalTime > 0) {
            totalResetTime = totalTime;
            resetStartTime = Time.unscaledTime;
            float startTime = Time.unscaledTime;
            int countDownSeconds = totalTime;
            float guiTime = Time.unscaledTime - startTime;
            float restSeconds = countDownSeconds - guiTime;
            int roundedRestSeconds = Mathf.CeilToInt(restSeconds);
            Debug.Log(roundedRestSeconds);
            
            while (roundedRestSeconds > 0) {
                roundedRestSeconds = Mathf.CeilToInt(restSeconds);
                // Hours are not wrapped: 3725 s shows "01:02:05" and 90061 s shows "25:01:01".
                int displaySeconds = roundedRestSeconds % 60;
                int displayMinutes = roundedRestSeconds / 60 % 60;
                int displayHours = roundedRestSeconds / 60 / 60;
                lbNextBonus.text = string.Format("{0:00}:{1:00}:{2:00}", displayHours, displayMinutes, displaySeconds);
                guiTime = Time.unscaledTime - startTime;
                restSeconds = countDownSeconds - guiTime;
                yield return null;
            }

            lbNextBonus.text = string.Format("{0:00}:{1:00}:{2:00}", 0,0,0);
        } else {
            lbNextBonus.text = string.Format("{0:00}:{1:00}:{2:00}", 0,0,0);
        }
    }

    public void TurnOffEffect() {
        for(int a = 0; a < rewards.Length; a++)
            rewards[a].TurnOffEffect();
    }

    public void ClickConfirm() {
        gameObject.SetActive(false);
    }
}

/*
 * Grants daily login rewards from a schedule of gifts. CheckTimeLogin reads the saved login and
 * reward times: with no saved login it starts a cycle with the first reward. Otherwise
 * GetLoginReward compares calendar days since the cycle began and since the last reward with the
 * number of rewards taken. It then grants the next gift, adds the complete bonus, or restarts at
 * day one, and tells MenuScreen what to show. All checks use the UTC time captured in Awake.
 */
using System;
using UnityEngine;


/// <summary>
/// One reward line: type chooses diamond, coin or item, amount is added to that balance, and
/// itemType is read only for items.
/// </summary>
[Serializable]
public class DailyGiftDetail
{
    public DailyGiftType type;
    public int amount;

    // items
    public ButtonItem.ItemType itemType;
}

[Serializable]
public class DailyGift
{
    /// <summary>
    /// All the details in a gift are granted together by GetReward.
    /// </summary>
    public DailyGiftDetail[] listGiftDetails;
}


public class DailyGiftManager : MonoBehaviour
{
	#region Constant
    /// <summary>
    /// Days in a cycle; taking the seventh reward also grants completeBonus.
    /// </summary>
    private const int TOTAL_GIFT = 7;
	#endregion

    // Singleton
    public static DailyGiftManager instance;

	#region Member Variable
    public bool enableLoginBonus = true;

    /// <summary>
    /// Only GetFirstReward writes LoginTime, so this holds the start of the current cycle, not the
    /// latest login.
    /// </summary>
    public DateTime lastDayLogin;
    public DateTime lastDayGetReward;

    /// <summary>
    /// Index i holds the gift for day i + 1; GetLoginReward(int) subtracts one, and MenuScreen
    /// receives the zero-based index.
    /// </summary>
    public DailyGift[] listDailyGifts;
    public DailyGift completeBonus;

    private DateTime currentTime;
	#endregion

	#region Public Methods

    void Awake()
    {
        // A second instance destroys only this component, but it still sets currentTime below.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        // This time is fixed when the component wakes, so later checks measure against that moment
        // and not the actual time of the call.
        currentTime = System.DateTime.UtcNow.AddDays(0);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Check day login for rewards
    public void CheckTimeLogin()
    {
        string loginTimeSave = SaveManager.MyProfile.LoginTime;
        // An empty saved login time means no cycle has started yet.
        if (loginTimeSave == string.Empty)
        {
            GetFirstReward();
        }
        else
        {
            string rewardTimeSave = SaveManager.MyProfile.GetRewardTime;

            lastDayLogin = DateTime.Parse(loginTimeSave);
            if (rewardTimeSave == string.Empty)
            {
                // With a login but no reward time, the reward gap computes to zero days, so no
                // reward is granted on this check.
                lastDayGetReward = currentTime;
            }
            else
            {
                lastDayGetReward = DateTime.Parse(rewardTimeSave);
            }

            GetLoginReward();
        }

        ShowResetTimeUI(CalculateResetTime());
    }

    public TimeSpan CalculateResetTime()
    {
        // Time left until the next UTC midnight; for example 22:30 gives 1:30:00.
        DateTime nextMidnight = currentTime.AddDays(1).Date;
        TimeSpan ts = nextMidnight.Subtract(currentTime);

        Debug.Log("RESET TIME: " + ts);
        return ts;
    }

    /// <summary>
    /// Starts a new cycle: it stores now as the cycle start, records one reward taken, grants day 1
    /// and shows it.
    /// </summary>
    public void GetFirstReward()
    {
        Debug.Log("GET FIRST REWARD");

        lastDayLogin = currentTime;
        SaveManager.MyProfile.LoginTime = lastDayLogin.ToString();

        SaveManager.MyProfile.LoginRewarded = 1;
        GetLoginReward(1);

        ShowLoginRewardUI(1, false);
    }

    // Get reward when user login next day or out 1 day
    public void GetLoginReward()
    {
        int dayLoginRewarded = SaveManager.MyProfile.LoginRewarded;
        Debug.Log("GET LOGIN REWARD: " + dayLoginRewarded);        

        // Only calendar dates are compared, so a login at 23:59 and one at 00:01 the next day
        // count as one day apart.
        TimeSpan loginDuration = currentTime.Date.Subtract(lastDayLogin.Date);
        TimeSpan rewardDuration = currentTime.Date.Subtract(lastDayGetReward.Date);

        Debug.Log("CURRENT TIME: " + currentTime);
        Debug.Log("LAST DAY LOGIN: " + lastDayLogin);
        Debug.Log("LAST DAY GET REWARD: " + lastDayGetReward);
        Debug.Log("LOGIN DURATION: " + loginDuration.TotalDays);

        // Login next day
        if (loginDuration.TotalDays > (dayLoginRewarded - 1) && rewardDuration.TotalDays >= 1)
        {
            Debug.Log("NHAN DUOC PHAN THUONG");
            // The branch follows days since the cycle began, not rewards taken: 1–5 days grant the
            // next reward, 6 grants the next one, and 7 or more starts a new cycle.
            if (loginDuration.TotalDays < 6)  // First - Sixth day
            {
                //Reward 
                SaveManager.MyProfile.LoginRewarded = dayLoginRewarded + 1;

                // Update obj
                GetLoginReward(dayLoginRewarded + 1);

                // Show login reward UI
                ShowLoginRewardUI(dayLoginRewarded + 1);

                Debug.Log("NHAN DUOC PHAN THUONG KE TIEP: " + (dayLoginRewarded + 1));
            }
            else if (loginDuration.TotalDays < 7)// Seventh day
            {
                //Reward 
                SaveManager.MyProfile.LoginRewarded = dayLoginRewarded + 1;

                // Update obj
                GetLoginReward(dayLoginRewarded + 1);

                Debug.Log("NGAY CUOI TRUOC KHI RESET: " + (dayLoginRewarded + 1));

                // Logging in daily from day 0 gives six rewards by day 5, so the day-6 login makes
                // seven and earns completeBonus; any missed day leaves the count short and the
                // bonus is not given.
                if (dayLoginRewarded + 1 == TOTAL_GIFT)
                {
                    Debug.Log("NHAN DUOC BONUS");
                    // Get complete bonus
                    GetCompleteBonus();

                    // Show login reward UI
                    ShowLoginRewardUI(dayLoginRewarded + 1, true);
                }
                else
                {
                    // Show login reward UI
                    ShowLoginRewardUI(dayLoginRewarded + 1, false);
                }
            }
            else // after seventh day, reset to the first day
            {
                Debug.Log("RESET PHAN THUONG");
                GetFirstReward();
            }
        }
        else
        {
            Debug.Log("KHONG NHAN DUOC PHAN THUONG");
            // When no reward is due, the UI opens at the current count and is marked complete once
            // all seven have been taken.
            if (dayLoginRewarded == TOTAL_GIFT)
            {
                InitLoginRewardUI(dayLoginRewarded, true);
            }
            else
            {
                InitLoginRewardUI(dayLoginRewarded, false);
            }
        }
    }

    public void GetLoginReward(int rewardIndex)
    {
        // Indices out of range grant nothing and leave the saved reward time unchanged; index 7
        // needs at least seven entries in listDailyGifts.
        if (rewardIndex <= listDailyGifts.Length && rewardIndex >= 1)
        {
            lastDayGetReward = currentTime;
            SaveManager.MyProfile.GetRewardTime = lastDayGetReward.ToString();

            GetReward(listDailyGifts[rewardIndex - 1]);
        }
    }

    public void GetCompleteBonus()
    {
        GetReward(completeBonus);
    }

    public void GetReward(DailyGift gift)
    {
        // Diamond and coin rewards refresh MenuScreen, so MenuScreen.instance must exist. Item
        // counts go to PlayerPrefs under a key ending in the enum name of the item type.
        for (int i = 0; i < gift.listGiftDetails.Length; i++)
        {
            switch (gift.listGiftDetails[i].type)
            {
                case DailyGiftType.Diamond:
                    Util.SetCurrentDiamond(Util.GetCurrentDiamond() + gift.listGiftDetails[i].amount);
                    MenuScreen.instance.UpdateDiamond();
                    Debug.Log("GET DIAMOND: " + gift.listGiftDetails[i].amount);
                    break;
                case DailyGiftType.Coin:
                    int money = SaveManager.MyProfile.Money;
                    money += gift.listGiftDetails[i].amount;
                    SaveManager.MyProfile.Money = money;
                    // Update money
                    MenuScreen.instance.UpdateMoney();
                    Debug.Log("GET COIN: " + gift.listGiftDetails[i].amount);
                    break;
                case DailyGiftType.Item:
                    int itemCount = PlayerPrefs.GetInt("ItemCurent_" + gift.listGiftDetails[i].itemType, 0);
                    itemCount += gift.listGiftDetails[i].amount;
                    PlayerPrefs.SetInt("ItemCurent_" + gift.listGiftDetails[i].itemType, itemCount);
                    break;
                default:
                    break;
            }
        }
    }

    public void ShowLoginRewardUI(int rewardIndex, bool complete = false)
    {
        TimeSpan ts = CalculateResetTime();

        // The complete flag is passed to MenuScreen as it is, and rewardIndex becomes zero-based.
        if (complete == true)
        {
            MenuScreen.instance.ShowLoginBonus((rewardIndex - 1), listDailyGifts, ts, completeBonus, true);
        }
        else
        {
            MenuScreen.instance.ShowLoginBonus((rewardIndex - 1), listDailyGifts, ts, completeBonus, false);
        }

    }

    public void InitLoginRewardUI(int rewardIndex, bool complete = false)
    {
        TimeSpan ts = CalculateResetTime();

        // Same conversion as ShowLoginRewardUI, but through InitLoginBonus, which sets up the
        // display without a new grant.
        if (complete == true)
        {
            MenuScreen.instance.InitLoginBonus(rewardIndex - 1, listDailyGifts, ts, completeBonus, true);
        }
        else
        {
            MenuScreen.instance.InitLoginBonus(rewardIndex - 1, listDailyGifts, ts, completeBonus, false);
        }

    }

    public void ShowResetTimeUI(TimeSpan duration)
    {
    }

	#endregion
}

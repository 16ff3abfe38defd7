/*
 * Gives a one-time bonus to six item counters stored in PlayerPrefs.
 * SaveManager.MyProfile.UpdateBonus records that the bonus was given, and later checks go to the
 * daily gift instead.
 */
using UnityEngine;

public class UpdateBonusManager : MonoBehaviour {
    public static UpdateBonusManager instance { get; private set; }
    public int amountBonus = 3;
	void Awake () {
        if (instance == null)
        {
            instance = this;
        }
        else {
            // Removes only this component, not its GameObject.
            Destroy(this);
        }
	}
	void Start () {
        CheckUpdateBonus();
	}
    public void CheckUpdateBonus() {
        if (!SaveManager.MyProfile.UpdateBonus)
        {
            AddUpdateBonus();
            MenuScreen.instance.ShowUpdateBonus();
            SaveManager.MyProfile.UpdateBonus = true;
        }
        else {
            DailyGiftManager.instance.CheckTimeLogin();
        }
    }
    public void AddUpdateBonus(){
        // Covers ItemType values 0 to 5. With the default amountBonus of 3, a stored count of 2
        // becomes 5.
        for (int i = 0; i < 6; i++)
        {
            int current = PlayerPrefs.GetInt("ItemCurent_" + ((ButtonItem.ItemType)i).ToString(), 0);
            current += amountBonus;
            PlayerPrefs.SetInt("ItemCurent_" + ((ButtonItem.ItemType)i).ToString(), current);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5))
        {
            CheckUpdateBonus();
        }
    }
}

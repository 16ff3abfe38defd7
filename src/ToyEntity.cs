/*
 * Implements a reward object that, on Start, plays the coin sound 50 times at 0.03 s intervals
 * (about 1.5 s). If ItemManager reports a diamond bonus, it shows the bonus, adds it to the stored
 * diamond total and refreshes the menu's diamond display.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class ToyEntity : MonoBehaviour
{
    public GameObject diamondGroup;
    public tk2dTextMesh txtDiamond;
    // Use this for initialization
    void Start ()
    {
        // play sound when spawn coin
	    StartCoroutine(CoinUp());

        CheckBonusDiamond();
    }

    IEnumerator CoinUp()
    {
        for (int i = 0; i < 50; i++)
        {
            AudioManager.Instance.PlayEffectSound(SoundEffectType.COIN);
            yield return new WaitForSeconds(0.03f);
        }
    }
    #region bonus diamond
    public void CheckBonusDiamond()
    {
        if (ItemManager.Instance.BonusDiamond)
        {
            int diamondBonus = ItemManager.Instance.GetDiamondBonus();

            diamondGroup.SetActive(true);
            txtDiamond.text = diamondBonus.ToString();
            Util.SetCurrentDiamond(Util.GetCurrentDiamond() + diamondBonus);
            MenuScreen.instance.UpdateDiamond();
        }
    }
    #endregion
}

using UnityEngine;

public class ResetDialog : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(true);
    }

    public void OnOK()
    {
        PlayerPrefs.DeleteAll();
        MenuScreen.instance.ShowBestRecord();
        MenuScreen.instance.UpdateMoney();
        MenuScreen.instance.UpdateDiamond();
        gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
    }
}

using System.Collections.Generic;
using UnityEngine;

public class PrepareScene : MonoBehaviour
{
    public ButtonItemSelect[] items;
    public bool useDrone;
    public bool useHelp;
    public bool useContinue;
    private static List<ButtonItem.ItemType> chosenItems = new List<ButtonItem.ItemType>();

    void OnEnable()
    {
        foreach (ButtonItemSelect item in items)
        {
            item.Init();
        }
    }

    public void StartGame()
    {
        if (GameManager.Instance.CountGamePlay > 0)
        {
            foreach (ButtonItemSelect item in items)
            {
                if (item.IsSelect)
                {
                    chosenItems.Add(item.type);
                }
            }
            HUDManager.Instance.Replay();
            return;
        }
        useDrone = false;
        useHelp = false;
        useContinue = false;
        GameManager.speedUp = false;
        foreach (ButtonItemSelect item in items)
        {
            if (!item.IsSelect && !chosenItems.Contains(item.type))
            {
                continue;
            }
            PlayerPrefs.SetInt("ItemCurent_" + item.type, PlayerPrefs.GetInt("ItemCurent_" + item.type, 0) - 1);
            switch (item.type)
            {
                case ButtonItem.ItemType.X2:
                    CharacterManager.Instance.player.X2Coin = true;
                    break;
                case ButtonItem.ItemType.INFINITY:
                    CharacterManager.Instance.player.UnlimitedBullet = true;
                    break;
                case ButtonItem.ItemType.SPEED_UP:
                    GameManager.speedUp = true;
                    break;
                case ButtonItem.ItemType.DRONE:
                    useDrone = true;
                    break;
                case ButtonItem.ItemType.HELP:
                    useHelp = true;
                    break;
                case ButtonItem.ItemType.CONTINUE:
                    useContinue = true;
                    break;
            }
        }
        chosenItems.Clear();
    }
}

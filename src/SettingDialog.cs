using UnityEngine;

public class SettingDialog : MonoBehaviour
{
    public UISlider sliderMusic;
    public UISlider sliderEffect;

    public void Init()
    {
        sliderMusic.value = SaveManager.MySettings.VolumeMusic;
        sliderEffect.value = SaveManager.MySettings.VolumeEffect;
        for (int i = 0; i < UIToggle.list.size; i++)
        {
            if (ToggleColor(UIToggle.list[i]).Equals(Util.CurrentColor))
            {
                UIToggle.list[i].value = true;
                break;
            }
        }
    }

    public void Save()
    {
        SaveManager.MySettings.VolumeMusic = sliderMusic.value;
        SaveManager.MySettings.VolumeEffect = sliderEffect.value;
        MasterAudio.PlaylistMasterVolume = sliderMusic.value;
        MasterAudio.GrabBusByName("Shot").volume = sliderEffect.value;
        for (int i = 0; i < UIToggle.list.size; i++)
        {
            if (UIToggle.list[i].value)
            {
                Util.CurrentColor = ToggleColor(UIToggle.list[i]);
            }
        }
        BackgroundManager.Instance.SetColor();
        gameObject.SetActive(false);
    }

    private Color ToggleColor(UIToggle toggle)
    {
        return Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[int.Parse(toggle.gameObject.name) - 1]);
    }
}

/*
 * Builds the title scene: a background, info labels, a start button created hidden, an exit
 * dialog, and a settings panel with sound sliders and colour-filter toggles. The Setting button
 * opens the panel and calls InitSetting. Save, Cancel and Reset call into TopSceneManager.
 */
using UnityEngine;

public static class TopScene
{
    public static void Build()
    {
        Kept.Ensure();
        var root = Ui.Go("TopScene").transform;
        var top = root.gameObject.AddComponent<TopSceneManager>();
        var bg = Ui.Add<BackgroundManager>("Background", root);
        bg.mTextureBuild = Ui.Add<UITexture>("Build", bg.transform);
        bg.mTextureOil = Ui.Add<UITexture>("Oil", bg.transform);
        bg.mTextureFence = Ui.Add<UITexture>("Fence", bg.transform);
        top.background = Ui.Add<UI2DSprite>("background", root);
        top.lbInfo = Ui.Label("lbInfo", root);
        top.lbVersion = Ui.Label("lbVersion", root);
        top.start = Ui.Button("start", root, top.StartGame).gameObject;
        top.start.SetActive(false);
        top.mPanelExit = Dialogs.Exit(root);

        var panel = Ui.Go("SettingPanel", root, false);
        var p = panel.transform;
        Ui.Button("Setting", root, () => { panel.SetActive(true); top.InitSetting(); });
        // Save stores the settings before hiding the panel, and Cancel resets the colour before
        // hiding it.
        Ui.Button("Save", p, () => { top.SaveSettingGame(); panel.SetActive(false); });
        Ui.Button("Cancel", p, () => { top.ResetColor(); panel.SetActive(false); });
        Ui.Button("Reset", p, top.ResetSettings);
        // UISlider.current is the slider raising the change, so each callback reads its own
        // slider's value.
        top.mSoundFX = Slider("SoundFX", p, () => top.ChangeVolumeEffect(UISlider.current.value));
        top.mSoundMusic = Slider("SoundMusic", p, () => top.ChangeVolumeMusic(UISlider.current.value));

        var toggles = new UIToggle[ColorFilterDataTemp.COLOR_FILTER.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            var t = toggles[i] = Ui.Add<UIToggle>((i + 1).ToString(), p);
            // The toggles, named "1" onward, act as a radio group. Turning one on clears the rest
            // and passes its name, such as "3" for the third, to ChangeColor. The cleared toggles
            // fire onChange too but return early, since their value is false.
            t.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => t.value = true));
            t.onChange.Add(new EventDelegate(() =>
            {
                if (!t.value) return;
                foreach (var other in toggles)
                    if (other != t) other.value = false;
                top.ChangeColor(t.name);
            }));
        }
        // This needs at least one colour filter, or indexing the first toggle throws.
        top.toggle = toggles[0];
    }

    static UISlider Slider(string name, Transform parent, EventDelegate.Callback onChange)
    {
        var slider = Ui.Add<UISlider>(name, parent);
        slider.onChange.Add(new EventDelegate(onChange));
        return slider;
    }
}

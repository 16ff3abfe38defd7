/*
 * Drives the game from text commands. Start resets the engine, registers scenes and prefabs, loads
 * a scene and advances one frame. Run parses one command line into a button tap, a slider move, a
 * key press, joystick or touch input, a frame advance or a screen dump. Labels walks the active
 * objects and lists their label texts and button names.
 */
using System;
using System.Text;
using UnityEngine;

public static class Game
{
    public static void Register()
    {
        Engine.RegisterScene("CutScene", CutScene.Build);
        Engine.RegisterScene("TopScene", TopScene.Build);
        Engine.RegisterScene("GameScene", GameScene.Build);
        Prefabs.Register();
        Allies.Register();
    }

    public static void Start(string scene)
    {
        // Reset comes before Register, so each start registers scenes and prefabs afresh.
        Engine.Reset();
        Register();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    public static string Labels()
    {
        var text = new StringBuilder();
        foreach (var root in Engine.Roots) AppendLabels(root.transform, text);
        return text.ToString();
    }

    static void AppendLabels(Transform t, StringBuilder text)
    {
        // Returning on an inactive object skips its whole subtree, so hidden panels contribute
        // nothing.
        if (!t.gameObject.activeSelf) return;
        var label = t.GetComponent<UILabel>();
        if (label != null) text.Append(t.name).Append(": ").Append(label.text).Append('\n');
        // An object holding both a label and a button prints two lines, first "name: text" and
        // then "[name]".
        if (t.GetComponent<UIButton>() != null) text.Append('[').Append(t.name).Append("]\n");
        foreach (Transform child in t) AppendLabels(child, text);
    }

    public static string Run(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. A blank line yields no words and
        // returns an empty string.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "tap":
                // Tap and slide act only on components that are active and enabled, then advance
                // one frame.
                var button = Engine.Find(words[1])?.GetComponent<UIButton>();
                if (button == null || !button.isActiveAndEnabled) return "no button " + words[1];
                button.OnClick();
                Engine.Frame();
                break;
            case "slide":
                var slider = Engine.Find(words[1])?.GetComponent<UISlider>();
                if (slider == null || !slider.isActiveAndEnabled) return "no slider " + words[1];
                slider.value = float.Parse(words[2]);
                Engine.Frame();
                break;
            case "key":
                // Because parsing ignores case, "key escape" matches KeyCode.Escape.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame();
                break;
            case "joy":
                var joystick = Engine.Find("Joystick")?.GetComponent<UIJoystick>();
                if (joystick == null) return "no joystick";
                // The joy command sets the position without advancing a frame.
                joystick.position = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "touch":
                Engine.Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), TouchPhase.Ended);
                Engine.Find("TouchTarget")?.GetComponent<UIButton>()?.OnClick();
                Engine.Frame();
                break;
            case "run":
                // "run 30" advances 30 frames, while a count of zero or below advances none.
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
                break;
            case "show":
                return Application.loadedLevelName + "\n" + Labels();
            default:
                return "commands: tap NAME | slide NAME VALUE | key NAME | joy X Y | touch X Y | run FRAMES | show | quit";
        }
        return "ok";
    }
}

/*
 * Builds the intro slideshow after ensuring the shared managers exist. Four pictures fade in one
 * after another, with the end of each fade activating the next picture. Either the last fade or
 * the Skip button calls StartToTopScene.
 */
using UnityEngine;

public static class CutScene
{
    public static void Build()
    {
        Kept.Ensure();
        var root = Ui.Go("CutScene").transform;
        var manager = root.gameObject.AddComponent<CutSceneManager>();
        manager.lblSkip = Ui.Label("lblSkip", Ui.Button("Skip", root, manager.StartToTopScene).transform);
        manager.loading = Ui.Go("loading", root, false);
        Ui.Label("lblLoading", manager.loading.transform).text = "...";
        manager.picture1 = Picture("picture1", root, true, true);
        manager.picture2 = Picture("picture2", root, false, true);
        manager.picture3 = Picture("picture3", root, false, false);
        manager.picture4 = Picture("picture4", root, false, false);
        // Only picture1 starts active, so these chained callbacks are what reveal pictures 2 to 4
        // in order.
        Chain(manager.picture1, manager.picture2);
        Chain(manager.picture2, manager.picture3);
        Chain(manager.picture3, manager.picture4);
        manager.picture4.GetComponent<TweenAlpha>().AddOnFinished(manager.StartToTopScene);
        manager.LogScreen();
    }

    static GameObject Picture(string name, Transform parent, bool active, bool moves)
    {
        var go = Ui.Go(name, parent, active);
        go.AddComponent<UISprite>().spriteName = name;
        var alpha = go.AddComponent<TweenAlpha>();
        alpha.from = 0;
        alpha.to = 1;
        alpha.duration = 2;
        // Moving pictures rise from y -240: picture1 stops at 0 and picture2 travels on to y 240.
        // The non-moving pictures shrink from 1.5 times their size to normal instead.
        if (moves)
        {
            var move = go.AddComponent<TweenPosition>();
            move.from = new Vector3(0, -240, 0);
            move.to = new Vector3(0, name == "picture2" ? 240 : 0, 0);
            move.duration = 2;
        }
        else
        {
            var scale = go.AddComponent<TweenScale>();
            scale.from = Vector3.one * 1.5f;
            scale.to = Vector3.one;
            scale.duration = 2;
        }
        // Every picture except picture1 gets a UIPlayTween.
        if (name != "picture1") go.AddComponent<UIPlayTween>();
        return go;
    }

    static void Chain(GameObject from, GameObject next)
    {
        from.GetComponent<TweenAlpha>().AddOnFinished(() => next.SetActive(true));
    }
}

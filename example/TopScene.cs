using UnityEngine;

public static class TopScene
{
    public static void Build()
    {
        Kept.Ensure();
        Ui.Go("TopScene");
    }
}

/*
 * Creates the managers and background music objects that the scenes share, skipping all of it
 * whenever LocalizationManager.Instance is already non-null. Of the two playlists, only Playlist1
 * is set playing.
 */
using UnityEngine;

public static class Kept
{
    public static void Ensure()
    {
        if (LocalizationManager.Instance != null) return;
        var managers = Ui.Go("Managers");
        managers.AddComponent<LocalizationManager>();
        managers.AddComponent<AudioManager>();
        var music = Ui.Go("BgMusic");
        music.AddComponent<BgMusic>();
        Ui.Add<PlaylistController>("Playlist0", music.transform);
        Ui.Add<PlaylistController>("Playlist1", music.transform).isPlaying = true;
    }
}

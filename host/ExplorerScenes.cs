// The explorer game's scenes ("Title", "NomalMode" also loaded as "Explorer_NomalMode", "DarknessMode",
// "HiddenMode_360"), built in code as the scene files would load them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class ExplorerScenes
{
    public static void Register() { }
}

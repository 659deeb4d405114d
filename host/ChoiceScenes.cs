// The picture-choice quiz ("ChoiceScene": set choice, set editor and play; "EndScene"), built in code as the
// scene files would load them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class ChoiceScenes
{
    public static void Register() { }
}

// The fruit catch game ("Fruits_catch") and its finish screen ("Finish"), built in code as the scene files
// would load them: the objects, their components and the references the editor sets.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class FruitsScene
{
    public static void Register() { }
}

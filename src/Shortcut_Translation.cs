using UnityEngine;
using BayatGames.SaveGameFree;

/// <summary>
/// Has no behaviour in the shown code.
/// </summary>
public class Shortcut_Translation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}

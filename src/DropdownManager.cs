using UnityEngine;

/// <summary>
/// Start and Update are empty, so this does nothing at runtime.
/// </summary>
public class DropdownManager : MonoBehaviour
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

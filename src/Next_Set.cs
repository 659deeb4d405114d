/*
 * Declares a PlaySetManager field; Start and Update are empty.
 */
using UnityEngine;

public class Next_Set : MonoBehaviour
{
    PlaySetManager setManager;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

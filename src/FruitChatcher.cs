/*
 * Destroys whatever collider enters this object's trigger, then switches on Game_Select.GameMode
 * across cases 0, 1 and 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FruitChatcher : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);

        switch (Game_Select.GameMode)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
}

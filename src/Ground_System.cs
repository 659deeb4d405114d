/*
 * Destroys the game object of anything that collides with this object's collider.
 */
using UnityEngine;

public class Ground_System : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        Destroy(collision.gameObject);
    }
}

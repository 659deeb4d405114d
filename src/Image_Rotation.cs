using UnityEngine;

/// <summary>
/// Spins its object while a device scan runs. The flag is set from the scan's worker thread, so it is
/// only read here, in Update.
/// </summary>
public class Image_Rotation : MonoBehaviour
{
    public static bool START_ROTATION_FLAG;

    [SerializeField]
    float speed = 180f;

    void Update()
    {
        if (START_ROTATION_FLAG)
            transform.Rotate(0, 0, -speed * Time.deltaTime);
    }
}

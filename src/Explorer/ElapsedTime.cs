/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace Explorer{
    public class ElapsedTime : MonoBehaviour
    {
    }
}

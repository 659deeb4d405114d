/*
 * Gives the rigidbody one impulse of the shared static speed along Y on its first frame; it flies
 * without gravity until its first collision turns gravity on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fall : MonoBehaviour
{
  //メインからいじるPublic
  public static float speed;
  //
  Vector3 force;
  Vector3 gravity;
  Rigidbody rb;

  void Start()
  {
    rb = GetComponent<Rigidbody>();
    rb.useGravity = false;

  }

  bool isOnce = true;

  // Update is called once per frame
  void Update()
  {

    if (isOnce)
    {
      isOnce = false;
      force = new Vector3(0, speed, 0);
      rb.AddForce(force, ForceMode.Impulse);
    }
  }
  void OnCollisionEnter(Collision collision)
  {
    rb.useGravity = true;
  }
}

/*
 * Gives UI callers a public method that destroys this object's own game object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ImageNumberController : MonoBehaviour
{
	/// <summary>
	/// 自身(image)のDestroy関数
	/// </summary>
	public void Destroy()
	{
		Destroy(this.gameObject);
	}
}

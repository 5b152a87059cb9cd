/*
 * Spins this object 3 degrees about y every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class bucketRotation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.transform.Rotate(new Vector3(0f, 3f, 0f));
	}
}

/*
 * Sometimes spawns a bucket prefab, loaded from Resources, just above this object when it starts.
 */
using System;
using UnityEngine;

public class BuildWaterBucket : MonoBehaviour
{
	private void Start()
	{
		this.m_Bucket = Resources.Load<Transform>("bucket_1");
		// Integer Range excludes 100, so roll < 5 matches 4 of 99 values, about 4%.
		int roll = UnityEngine.Random.Range(1, 100);
		// The bucket sits 0.57 units above this object's pivot and is not rotated.
		Vector3 position = new Vector3(base.transform.position.x, base.transform.position.y + 0.57f, base.transform.position.z);
		if (roll < 5)
		{
			UnityEngine.Object.Instantiate(this.m_Bucket, position, Quaternion.identity);
		}
	}

	private Transform m_Bucket;
}

/*
 * Moves this object forward in world space each frame until its z passes 29.8.
 */
using UnityEngine;

public class changjing2 : MonoBehaviour
{
	private void Start()
	{
		this.m_Animator = base.GetComponent<Animator>();
	}

	private void Update()
	{
		// The check comes before the step, so z can end up to 0.04 past 29.8.
		if (base.transform.position.z <= 29.8)
		{
			base.transform.Translate(Vector3.forward * 0.04f, Space.World);
		}
	}

	private Animator m_Animator;

	private Vector3 vec = new Vector3(0f, 0f, 1f);
}

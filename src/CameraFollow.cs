/*
 * Eases the camera each frame toward a point above and behind the object named rootguy, keeping
 * the camera's own x.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	private void Start()
	{
		this.m_Transform = base.GetComponent<Transform>();
		this.Transform_Player = GameObject.Find("rootguy").GetComponent<Transform>();
	}

	private void Update()
	{
		this.Move();
	}

	private void Move()
	{
		if (this.StartFollow && this.Transform_Player)
		{
			Vector3 target = new Vector3(this.m_Transform.position.x, this.Transform_Player.position.y + 8.4f, this.Transform_Player.position.z - 3f);
			// Lerp by deltaTime closes that fraction of the remaining gap each frame, about 1/60
			// at 60 fps, so the camera trails the player smoothly.
			this.m_Transform.position = Vector3.Lerp(this.m_Transform.position, target, Time.deltaTime);
		}
	}

	private Vector3 off;

	public bool StartFollow = true;

	private Transform m_Transform;

	private Transform Transform_Player;
}

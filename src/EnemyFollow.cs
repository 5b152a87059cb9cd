/*
 * Moves this object along z toward the player on a timer and ends the game once it reaches the
 * player's z.
 */
using UnityEngine;

public class EnemyFollow : MonoBehaviour
{
	private void Start()
	{
		this.m_Transform = base.gameObject.GetComponent<Transform>();
		this.m_PlayerMove = GameObject.Find("rootguy").GetComponent<PlayerMove>();
		// Starts after 0.5 s and then steps every 0.03 s; at 0.1 units per step that is about 3.3
		// units per second.
		base.InvokeRepeating("Foward", 0.5f, 0.03f);
	}

	private void Update()
	{
	}

	private void Foward()
	{
		this.m_Transform.position = new Vector3(this.m_Transform.position.x, 1f, this.m_Transform.position.z + 0.1f);
		if (this.m_Transform.position.z >= this.m_PlayerMove.transform.position.z)
		{
			this.m_PlayerMove.StartCoroutine("GameOver", true);
			// Stops the repeating steps so this component starts GameOver only once.
			base.CancelInvoke();
		}
	}

	private Transform m_Transform;

	private PlayerMove m_PlayerMove;
}

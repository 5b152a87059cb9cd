/*
 * Shows the saved "Score" preference on this object's label, or 0 when none has been saved.
 */
using UnityEngine;

public class BestScore : MonoBehaviour
{
	private void Start()
	{
		base.transform.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Score", 0).ToString();
	}

	private void Update()
	{
	}
}

using UnityEngine;

public class BestScore : MonoBehaviour
{
	private void Start()
	{
		// A missing "Score" key reads as 0.
		int @int = PlayerPrefs.GetInt("Score", 0);
		base.transform.GetComponent<UILabel>().text = @int.ToString();
	}

	private void Update()
	{
	}
}

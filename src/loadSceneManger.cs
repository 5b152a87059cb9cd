/*
 * Load1 switches to the scene at build index 2.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class loadSceneManger : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Load1()
	{
		SceneManager.LoadScene(2);
	}
}

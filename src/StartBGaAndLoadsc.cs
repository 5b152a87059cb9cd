/*
 * Intro sequence: hides three backgrounds, shows one per second, then loads build scene 3 at four
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartBGaAndLoadsc : MonoBehaviour
{
    public GameObject bg01;
    public GameObject bg02;
    public GameObject bg03;
    // Start is called before the first frame update
    void Start()
    {
        bg01.SetActive(false);
        bg02.SetActive(false);
        bg03.SetActive(false);
        // Invoke finds methods by name, so renaming aaa, bbb, ccc or loadGameScene stops that
        // step.
        Invoke("aaa", 1);
        Invoke("bbb", 2);
        Invoke("ccc", 3);
        Invoke("loadGameScene", 4);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void aaa()
    {
        bg01.SetActive(true);
    }
    public void bbb()
    {
        bg02.SetActive(true);
    }
    public void ccc()
    {
        bg03.SetActive(true);
    }
    public void loadGameScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }
}

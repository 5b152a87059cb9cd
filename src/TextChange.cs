/*
 * Hides four objects at start and shows them one by one at 2, 3, 4 and 5.5 seconds, leaving all
 * four shown.
 */
using UnityEngine;

public class TextChange : MonoBehaviour
{
    public GameObject www01;
    public GameObject www02;
    public GameObject www03;
    public GameObject www04;
    // Start is called before the first frame update
    void Start()
    {
        www01.SetActive(false);
        www02.SetActive(false);
        www03.SetActive(false);
        www04.SetActive(false);
        // Invoke resolves these names at run time, so a renamed method drops its reveal.
        Invoke("DDD",2);
        Invoke("ZZZ",3);
        Invoke("RRR",4);
        Invoke("wdwd", 5.5f);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void DDD()
    {
        www01.SetActive(true);
    }
    public void ZZZ()
    {
        www02.SetActive (true);
    }
    public void RRR()
    {
        www03.SetActive(true);
    }
    public void wdwd()
    {
        www04.SetActive(true);
    }
}

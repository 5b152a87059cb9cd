using UnityEngine;

public class TotalWaterNumber : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Read once at start. Needs an NGUI UILabel on the same object.
        transform.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Water",0).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

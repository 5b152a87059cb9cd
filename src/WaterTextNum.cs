/*
 * Shows this run's bucket count on the attached Text each frame; the saved total from earlier runs
 * is not included.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterTextNum : MonoBehaviour
{
    private PlayerCollison m_PlayerCollison;
    void Start()
    {
        m_PlayerCollison = GameObject.Find("rootguy").GetComponent<PlayerCollison>() ;
    }

    void  Update()
    {
        gameObject.GetComponent<Text>().text = m_PlayerCollison.EatWaterNumber.ToString();
    }
}

/*
 * Handles the player's trigger hits and counts the buckets picked up this run, keeping a running
 * total with the saved count for PlayerLife to store at death.
 */
using UnityEngine;

public class PlayerCollison : MonoBehaviour
{

    private PlayerLife m_PlayerLife;
    private Animator m_Animator;
    private ParticleSystem m_ParticleSystem;
    public int EatWaterNumber = 0;
    public int te;
    public int tt;

    void Start()
    {
        m_PlayerLife = GameObject.Find("rootguy").GetComponent<PlayerLife>();
        m_Animator = GetComponent<Animator>();
        m_ParticleSystem = Resources.Load<ParticleSystem>("HP_up");
        // Saved total from earlier runs; Update adds this run's pickups to it in tt, which
        // SaveEatWaterData writes back.
        te = PlayerPrefs.GetInt("Water", 0);

    }

    void Update()
    {
         
       tt = te + EatWaterNumber; 




    }

    private void OnTriggerEnter(Collider coll)
    {
       
        // Fire costs 40 life; a bucket adds 50, plays an animation, is removed and spawns the
        // HP_up effect two units above the player.
        if (coll.gameObject.tag == "Fire")
        {
            m_PlayerLife.TriggerReduceLifeValue();
            Debug.Log("11111111111");
        }

        if (coll.gameObject.tag == "bucket")
        {
            EatWaterNumber++;
            m_PlayerLife.AddLifeValue(50);
            m_Animator.SetTrigger("RunToZhangAi");
            Destroy(coll.gameObject);
            Instantiate(m_ParticleSystem, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.identity);
            Debug.Log("11111111111");
           
        }
    }


    public void SaveEatWaterData()
    {
      PlayerPrefs.SetInt("Water",tt);
    }
}

/*
 * Owns the player's life bar and both ways a run ends. Life drains by 5 every 2 seconds after a
 * 3-second delay, and collisions change it through the public methods. Death, checked each frame,
 * ends the run once life reaches zero or the player drops below y 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLife : MonoBehaviour
{
    /// <summary>
    /// Unity clamps the slider value to its min and max, so added life cannot pass the maximum.
    /// </summary>
    public Slider m_lifeValue;

    private Animator m_Animator;
    private PlayerMove m_PlayerMove ;

    public GameObject m_Start;
    private MapManger m_MapManger;
    private PlayerCollison m_PlayerCollison;
    

    void Start()
    {
        InvokeRepeating("ReduceLifeValue", 3, 2);
        m_Animator = GetComponent<Animator>();
        m_PlayerMove = GetComponent<PlayerMove>();
        m_PlayerCollison = GetComponent<PlayerCollison>();
        m_MapManger = GameObject.Find("MapManager").GetComponent<MapManger>();
        m_Start.SetActive(false);
    }

    void Update()
    {
        Death();
    }

    public void ReduceLifeValue()
    {
        if (m_lifeValue)
        {
            m_lifeValue.value -= 5;           
        }
    }

    public void TriggerReduceLifeValue()
    {
        m_lifeValue.value -= 40;
    }

    public void AddLifeValue(int amount)
    {
        m_lifeValue.value += amount;

    }


    public void Death()
    {
        // Empty life saves score and water, plays the dying animation and removes PlayerMove so
        // input stops. It also stops the falling tiles, then after 3 seconds destroys the player
        // and loads scene 2.
        if (m_lifeValue.value <= 0)
        {
            m_PlayerMove.SaveScoreData();
            m_PlayerCollison.SaveEatWaterData();
            m_Animator.SetBool("walkToDying",true);
            Destroy(gameObject.GetComponent<PlayerMove>());
            Invoke("DestoryPlayer", 3);
            m_MapManger.StopTileDown();
            Invoke("scene2", 3);
            // Each ending runs once: Update stops calling Death, while the invokes still run.
            enabled = false;
        }
        else
        {
            if (transform)
            {
                // Falling off, as when TileDown drops the player's row, gives the same saves, but
                // the player goes after 1 second and m_Start is shown instead of loading a scene.
                if (transform.position.y < 0)
                {
                    m_PlayerMove.SaveScoreData();
                    m_PlayerCollison.SaveEatWaterData();
                    m_Animator.SetBool("walkToDying", true);
                    Destroy(gameObject.GetComponent<PlayerMove>());
                    Invoke("DestoryPlayer", 1);
                    m_MapManger.StopTileDown();
                    m_Start.SetActive(true);
                    enabled = false;
                  
                    
                }
            }
        }

    }
    public void NewScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
    public void PlayerAddRigidbody()
    {
        gameObject.AddComponent<Rigidbody>();
    }

    public void DestoryPlayer()
    {
        Destroy(gameObject);
    }
    public  void scene2()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
}

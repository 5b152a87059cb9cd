/*
 * Moves the player one row forward on each input and sideways between the lanes at x 0 and 1.5.
 * Each move can extend MapManger's track, raises the score and, through AddTileSpeed, shortens the
 * tile drop interval. Keys A and D work only while life is true, and the buttons call the same
 * moves. GameOver, started by MapManger, clears life and stops the camera following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour
{
    private Transform m_Transform;
    public int z = 3;

    private MapManger m_MapManger;
    private CameraFollow m_CameraFollow;

    public int socreCount = 0;
    private int gemCount;

    public AudioClip Audio_Move;
    public AudioSource yinyue;
    public AudioSource yinyue1;
    public AudioSource yinyue2;

    public Text m_Score;

    private PlayerLife m_PlayerLife;
    public Button LeftBtn;
    public Button RightBtn;
    public bool life = true;


    private void Awake()
    {
        // Listeners are added only when both buttons are assigned.
        if (LeftBtn && RightBtn)
        {
            LeftBtn.onClick.AddListener(LeftMove);
            RightBtn.onClick.AddListener(RightMove);
        }
    }

    void Start()
    {
        m_Transform = gameObject.GetComponent<Transform>();
        m_MapManger = GameObject.Find("MapManager").GetComponent<MapManger>();
        m_CameraFollow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
        m_PlayerLife = GameObject.Find("rootguy").GetComponent<PlayerLife>();
    }

   

    void Update()
    {
        AddTileSpeed();
        if (life)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                LeftMove();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                RightMove();
            }
            AddSomeLife();
        }
        m_Score.text = "Score: " + socreCount;





    }

    void LeftMove()
    {
        yinyue.clip = Audio_Move;
        yinyue.Play();
        // From x 0 the sideways step is skipped, but the player still steps forward below.
        if (m_Transform.position.x - 1.5f >= 0)
        {
            m_Transform.position = new Vector3(m_Transform.position.x -1.5f, m_Transform.position.y, m_Transform.position.z);
        }
        // CalcPosition runs before Foward, so it compares the row count with the z the player is
        // leaving.
        CalcPosition();
        Foward();
        z++;
    }

    void RightMove()
    {
        yinyue.clip = Audio_Move;
        yinyue.Play();
        // From 1.5, the result 3 fails the check and x stays; y is set to 1 here, then Foward sets
        // it to 0.6.
        if (m_Transform.position.x + 1.5f < 3)
        {
            m_Transform.position = new Vector3(m_Transform.position.x + 1.5f, 1, m_Transform.position.z);
        }
        CalcPosition();
        Foward();
        z++;
    }

    public void AddSomeLife()
    {
        // This is true on every frame the score sits at a multiple of 10, including 0 before the
        // first move, so life gains 1 per frame then, up to the slider's cap.
        if (socreCount % 10 == 0)
        {
            if (m_PlayerLife)
            {
                m_PlayerLife.AddLifeValue(1);

            }
        }
    }

    
    void Foward()
    {
        m_Transform.position = new Vector3(m_Transform.position.x, 0.6f, m_Transform.position.z + 1);
        socreCount++;
    }

    void CalcPosition()
    {
        // Extends the track when 20 or fewer rows remain ahead: with 40 rows, reaching z 20
        // appends rows 40 to 79, one past the last row's left tile.
        if (m_MapManger.mapList.Count - this.transform.position.z <= 20)
        {
            Debug.Log("动态生成新地图");
            float z = m_MapManger.mapList[m_MapManger.mapList.Count - 1][0].GetComponent<Transform>().position.z;
            m_MapManger.CreateMapItem(z + 1);
        }
    }


    public IEnumerator GameOver(bool b)
    { 
        if (b)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // When b is true the end waits half a second; the life check makes repeated calls end the
        // run only once.
        if (life)
        {
            Debug.Log("游戏结束");
            m_CameraFollow.StartFollow = false;
            life = false;
        }

    }


    private void AddTileSpeed()
    {
        // The checks run in rising order and later ones overwrite earlier ones, so speed takes the
        // highest threshold passed: score 120 gives 0.18. Up to 15 the speed is left as it is.
        if (socreCount > 15)
        {
            m_MapManger.speed = 0.35f;
        }
        if(socreCount > 30)
        {
            m_MapManger.speed = 0.3f;
        }
        if (socreCount > 60)
        {
            m_MapManger.speed = 0.22f;
        }
        if (socreCount > 100)
        {
            m_MapManger.speed = 0.18f;
        }
        if (socreCount > 150)
        {
            m_MapManger.speed = 0.15f;
        }
        if (socreCount > 200)
        {
            m_MapManger.speed = 0.13f;
        }
        if (socreCount > 250)
        {
            m_MapManger.speed = 0.1f;
        }
    }

    public void SaveScoreData()
    {
        // Keeps only the best score; an equal or lower score leaves the saved one.
        if (socreCount > PlayerPrefs.GetInt("Score", 0))
        {
            PlayerPrefs.SetInt("Score", socreCount);
        }
    }

}

/*
 * Builds the two-lane track and makes it fall away behind the player. CreateMapItem appends
 * batches of 40 rows to mapList, each with a left tile at x 0 and a right tile at x 1.5, and at
 * most one of the two is fire. PlayerMove calls it again as the player nears the end. The TileDown
 * coroutine, started in Start, drops one row every speed seconds in list order. If the player
 * stands on the dropped row, it stops itself and hands the player to gravity and
 * PlayerMove.GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManger : MonoBehaviour
{
    /// <summary>
    /// One entry per row in z order, so a row's index equals its z; rows stay in the list after
    /// their tiles are destroyed.
    /// </summary>
    public List<GameObject[]> mapList = new List<GameObject[]>();
    private Transform m_transform;

    private GameObject m_prefab_wall;
    private GameObject m_Plane;
    private GameObject m_Fire;
    private PlayerMove m_PlayerMove;
    /// <summary>
    /// Next row TileDown will drop; it only grows and must stay below mapList.Count.
    /// </summary>
    private int index;

    /// <summary>
    /// Seconds between row drops; PlayerMove.AddTileSpeed lowers it as the score rises.
    /// </summary>
    public float speed = 0.35f;
    private GameObject m_bg;
    private int z;
    private bool aaa=true;
    private bool bbb = true;
    void Awake()
    {
        m_transform = gameObject.GetComponent<Transform>();
        m_Plane = Resources.Load("mapPlane") as GameObject;
        m_Fire = Resources.Load("Fire") as GameObject;
        m_PlayerMove = GameObject.Find("rootguy").GetComponent<PlayerMove>();
        m_bg = Resources.Load("pfTerrainSurface_2") as GameObject;
        // Runs in Awake so the first 40 rows exist before other scripts' Start methods read
        // mapList.
        CreateMapItem(0);
    }

    void Start()
    {
        StartTileDown();
    }


    void Update()
    {

        

    }

    public void CreateMapItem(float offsetz)//Z的偏移量
    {
        for (int i = 0; i < 40; i++)
        {
            GameObject[] itemRow = new GameObject[2];
            GameObject g = null;
            GameObject g1 = null;
            int j = 0;
            // r picks the row: 1 gives two plain tiles, 2 puts fire on the left, 3 puts fire on
            // the right, so every row keeps a walkable tile.
            int r = CalcPR();
            if(r == 1)
            {
                Vector3 pos = new Vector3(j  , 0f, offsetz+ i);
                g = GameObject.Instantiate(m_Plane, pos, Quaternion.identity, m_transform);
                pos = new Vector3((j+1.5f)   , 0f, offsetz + i);
                g1 = GameObject.Instantiate(m_Plane, pos, Quaternion.identity, m_transform);
            }
            if (r == 2)
            {
                Vector3 pos = new Vector3(j  , 0f, offsetz + i);
                g = GameObject.Instantiate(m_Fire, pos, Quaternion.identity, m_transform);
                pos = new Vector3((j+1.5f) , 0f, offsetz + i);
                g1 = GameObject.Instantiate(m_Plane, pos, Quaternion.identity, m_transform);
            }
            if (r == 3)
            {

                Vector3 pos = new Vector3(j  , 0f, offsetz + i);
                g = GameObject.Instantiate(m_Plane, pos, Quaternion.identity, m_transform);
                pos = new Vector3((j + 1.5f) , 0f, offsetz + i);
                g1 = GameObject.Instantiate(m_Fire, pos, Quaternion.identity, m_transform);
            }
            
            itemRow[j] = g;
            itemRow[j + 1] = g1;
            mapList.Add(itemRow);
        }
        // One background piece per call at z = 75 times the earlier calls, e.g. 0, then 75.
        Vector3 bgpos = new Vector3(0.71f, 0.46f, 75f *z);
        Instantiate(m_bg, bgpos, Quaternion.identity, m_transform);
        z++;
    }
    public void scene2()
    {
       UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    int CalcPR()
    {
        // Integer Random.Range excludes the upper bound, so rm is 1 to 99: 50 values give 1, 51 to
        // 75 give 2, and 76 to 99 give 3.
        int rm = Random.Range(1, 100);
        if (rm <= 50)
        {
            return 1;
        }
        else if (rm > 50 && rm <= 75)
        {
            return 2;
        }
        return 3;
    }

    public void StartTileDown()
    {
        // Started by name so StopTileDown can stop it with the same string.
        StartCoroutine("TileDown");
    }

    public void StopTileDown()
    {
        StopCoroutine("TileDown");
    }

    IEnumerator TileDown()
    {
        while (true)
        {
            // Waits first, and speed is reread each pass, so a new speed applies from the next
            // drop.
            yield return new WaitForSeconds(speed);
            for (int i = 0; i < mapList[index].Length; i++)
            {
                // The Rigidbody lets gravity pull the tile down, the random spin tumbles it, and
                // it is destroyed a second later.
                Rigidbody rg = mapList[index][i].AddComponent<Rigidbody>();
                rg.angularVelocity = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)) * Random.Range(1, 10);
                Destroy(mapList[index][i].gameObject, 1);
            }
            if (m_PlayerMove)
            {
                // Rows sit at z equal to their index, so this checks whether the player is on the
                // row just dropped.
                if (m_PlayerMove.transform.position.z == index)
                {
                    StopTileDown();
                    m_PlayerMove.gameObject.AddComponent<Rigidbody>();
                    m_PlayerMove.GetComponent<Rigidbody>().useGravity = true;
                    m_PlayerMove.StartCoroutine("GameOver", true);
                }
            }
            index++;
        }
    }
}

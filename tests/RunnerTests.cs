/*
 * Plays the runner level, reached through the menu, and checks movement, scoring, map growth,
 * speed, life, falling, death and the enemy. Map, Player and Life look their objects up again on
 * every use, so they stay valid after Boot or a scene load. Each row of mapList holds two lane
 * tiles, lane 0 at x 0 and lane 1 at x 1.5, and the row index equals z, so the player's z plus one
 * picks the next row. A steps forward into lane 0 and D into lane 1.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests : EngineTest
{
    static MapManger Map { get { return Named<MapManger>("MapManager"); } }
    static GameObject Player { get { return GameObject.Find("rootguy"); } }
    static float Life { get { return Named<Slider>("Life").value; } }

    /// <summary>Into the runner, standing until a fire tile met on the first row is healed.</summary>
    static void EnterLevel()
    {
        // The loop has no frame limit; it ends only once the slider reads 100.
        BootToLevel();
        while (Life < 100) Engine.Frame(FrameLength);
    }

    /// <summary>Steps onto the next row's lane: the fire lane when wanted and there is one, else a plane.</summary>
    static void Step(bool intoFire = false)
    {
        // The next row is found from the player's z rounded down, plus one; the tags give the fire
        // lane, or -1 when neither tile is fire.
        var row = Map.mapList[(int)Player.transform.position.z + 1];
        var fire = row[0].tag == "Fire" ? 0 : row[1].tag == "Fire" ? 1 : -1;
        // Without intoFire the step takes lane 1 only when lane 0 is fire; with intoFire and no
        // fire lane, lane is -1 and D is pressed.
        var lane = intoFire ? fire : fire == 0 ? 1 : 0;
        Key(lane == 0 ? KeyCode.A : KeyCode.D);
    }

    [Fact]
    public void KeysAndButtonsChangeLaneStepAndScore()
    {
        BootToLevel();
        // The level plays game_play, starts with 40 rows, and no row has fire in both lanes.
        Assert.Equal("game_play", Named<PlaylistController>("MasterAudio").CurrentPlaylist);
        Assert.Equal(40, Map.mapList.Count);
        Assert.All(Map.mapList, row => Assert.False(row.All(t => t.tag == "Fire")));

        // D from the start row 3 lands on lane 1 of row 4; LeftBtn and A then step to rows 5 and
        // 6, for a score of 3.
        Key(KeyCode.D);
        Assert.Equal(new Vector3(1.5f, 0.6f, 4).ToString(), Player.transform.position.ToString());
        Click("LeftBtn");
        Assert.Equal(new Vector3(0, 0.6f, 5).ToString(), Player.transform.position.ToString());
        Key(KeyCode.A);
        Assert.Equal(0, Player.transform.position.x);
        Assert.Equal("Score: 3", Named<Text>("Score").text);

        // The camera moves forward by itself; after 0.3 s the first tile has a Rigidbody, and a
        // second later it is destroyed, which shows as the Unity object converting to false.
        var camera = GameObject.Find("Main Camera").transform.position.z;
        Wait(0.3f);
        Assert.True(GameObject.Find("Main Camera").transform.position.z > camera);
        Assert.NotNull(Map.mapList[0][0].GetComponent<Rigidbody>());
        Wait(1);
        Assert.False(Map.mapList[0][0]);
    }

    [Fact]
    public void MapGrowsAheadAndSpeedStepsDownWithTheScore()
    {
        BootToLevel();
        while (Player.transform.position.z <= 20) Step();
        // Stepping past z 20 must extend the map to 80 rows, with the new rows continuing z from
        // 40 and two pfTerrainSurface_2 clones placed.
        Assert.Equal(80, Map.mapList.Count);
        Assert.Equal(40, Map.mapList[40][0].transform.position.z);
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "pfTerrainSurface_2(Clone)"));
        Engine.Frame(FrameLength);
        // A frame later a bucket stands somewhere at height 0.57.
        Assert.Contains(Engine.Objects, o => o.name == "bucket_1(Clone)" && o.transform.position.y == 0.57f);

        // socreCount is set directly and each frame derives the speed again: 15 keeps the 1 set
        // here, and the thresholds 16, 31, 61, 101, 151, 201 and 251 give 0.35 down to 0.1.
        var move = Player.GetComponent<PlayerMove>();
        Map.speed = 1;
        foreach (var step in new[] { new { score = 15, speed = 1f }, new { score = 16, speed = 0.35f }, new { score = 31, speed = 0.3f },
            new { score = 61, speed = 0.22f }, new { score = 101, speed = 0.18f }, new { score = 151, speed = 0.15f },
            new { score = 201, speed = 0.13f }, new { score = 251, speed = 0.1f } })
        {
            move.socreCount = step.score;
            Engine.Frame(FrameLength);
            Assert.Equal(step.speed, Map.speed);
        }
    }

    [Fact]
    public void LifeDrainsFiveEveryTwoSecondsAfterThree()
    {
        // 21 safe steps leave life at 100; counted from there, the first loss of 5 shows by 2.8 s
        // and the next one two seconds later.
        EnterLevel();
        for (int i = 0; i < 21; i++) Step();
        Assert.Equal(100, Life);
        Wait(2.8f);
        Assert.Equal(95, Life);
        Wait(2);
        Assert.Equal(90, Life);
    }

    [Fact]
    public void FireCostsFortyABucketGivesFiftyAndScoresOfTenRegainLife()
    {
        EnterLevel();
        // A plain step first, then steps into fire until life changes: each fire costs 40, taking
        // life from 100 to 60 to 20.
        Step();
        while (Life == 100) Step(true);
        Assert.Equal(60, Life);
        while (Life == 60) Step(true);
        Assert.Equal(20, Life);

        // A bucket prefab is placed 0.57 above the next row's safe tile and the player steps onto
        // it: life gains 50 to reach 70, water shows 1, and the bucket is destroyed.
        var next = Map.mapList[(int)Player.transform.position.z + 1];
        var lane = next[0].tag == "Fire" ? next[1] : next[0];
        var bucket = Object.Instantiate(Resources.Load<GameObject>("bucket_1"), lane.transform.position + new Vector3(0, 0.57f, 0), Quaternion.identity);
        Key(lane.transform.position.x == 0 ? KeyCode.A : KeyCode.D);
        Engine.Frame(FrameLength);
        Assert.Equal(70, Life);
        Assert.Equal("1", Named<Text>("Water").text);
        Assert.False(bucket);

        while (Player.GetComponent<PlayerMove>().socreCount < 10) Step();
        // Once the score has reached 10, the next frame adds 1 life.
        var life = Life;
        Engine.Frame(FrameLength);
        Assert.Equal(life + 1, Life);
    }

    [Fact]
    public void FallingShowsTheStartPanelWhoseButtonsLoadScenes()
    {
        // Water saved as 4 beforehand must come through the fall unchanged.
        PlayerPrefs.SetInt("Water", 4);
        BootToLevel();
        // After stepping right, the player is still at height 0.6 after 1.5 s and no Start panel
        // shows; by 2.1 s the panel is up, a single DestoryPlayer invoke is queued, and a score of
        // 1 is saved.
        Key(KeyCode.D);
        Wait(1.5f);
        Assert.Equal(0.6f, Player.transform.position.y);
        Assert.Null(GameObject.Find("Start"));
        Wait(0.6f);
        Assert.True(GameObject.Find("Start").activeSelf);
        Assert.Single(Player.GetComponent<PlayerLife>().invokes, i => i.name == "DestoryPlayer");
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
        Assert.Equal(4, PlayerPrefs.GetInt("Water"));

        // Scores shows BestScore; each of the other buttons is tried after a fresh Boot, because
        // pressing one leaves the level.
        Click("Scores");
        Assert.NotNull(GameObject.Find("BestScore"));
        foreach (var button in new[] { new { name = "Replay", shows = "bg01" }, new { name = "Menu", shows = "Game" } })
        {
            Boot();
            BootToLevel();
            Wait(2);
            Click(button.name);
            Assert.NotNull(GameObject.Find(button.shows));
            Assert.Null(GameObject.Find("rootguy"));
        }
    }

    [Fact]
    public void LifeAtZeroSavesABestScoreAndLoadsTheScoreScreen()
    {
        // A saved best of 5 beats a run of 2 steps, so the death keeps 5 and saves water as 0,
        // since the default of -1 is not returned.
        PlayerPrefs.SetInt("Score", 5);
        BootToLevel();
        Step();
        Step();
        Named<Slider>("Life").value = 0;
        Engine.Frame(FrameLength);
        // The death sets walkToDying and removes PlayerMove in the same frame; about 3 s later the
        // scene2 invoke runs and the score screen shows 5.
        Assert.True(Player.GetComponent<Animator>().GetBool("walkToDying"));
        Assert.Null(Player.GetComponent<PlayerMove>());
        Assert.Equal(5, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("Water", -1));
        Wait(2.9f);
        Assert.Single(Player.GetComponent<PlayerLife>().invokes, i => i.name == "scene2");
        Assert.Null(GameObject.Find("BestScore"));
        Wait(0.2f);
        Assert.Equal("5", Named<UILabel>("BestScore").text);

        // A fresh run of 7 steps beats the saved 5, and 7 is stored.
        Boot();
        BootToLevel();
        for (int i = 0; i < 7; i++) Step();
        Named<Slider>("Life").value = 0;
        Engine.Frame(FrameLength);
        Assert.Equal(7, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void TheEnemyReachingThePlayerEndsTheGame()
    {
        BootToLevel();
        // With the tiles held up, the player stands still: the camera follows by 6 s and stops by
        // 7.2 s, after which D no longer moves the player from z 3.
        Map.StopTileDown();
        Wait(6);
        Assert.True(Named<CameraFollow>("Main Camera").StartFollow);
        Wait(1.2f);
        Assert.False(Named<CameraFollow>("Main Camera").StartFollow);
        Key(KeyCode.D);
        Assert.Equal(3, Player.transform.position.z);
    }

    [Fact]
    public void ScoreScreenShowsTheSavedBestAndWater()
    {
        // Scene 2 shows the saved best; no water was saved in this test, so it shows 0.
        PlayerPrefs.SetInt("Score", 12);
        Start(2);
        Engine.Frame(FrameLength);
        Assert.Equal("12", Named<UILabel>("BestScore").text);
        Assert.Equal("0", Named<UILabel>("TotalWater").text);
    }
}

/*
 * Runs a level. A self-restarting coroutine spawns one zombie per interval at the right edge, in a
 * random lane. FixedUpdate shows the score and destroys platforms ten units behind the player. It
 * also shortens the interval and raises Player.ZombieSpeed as GameManager.Score climbs. Player
 * scores the zombies that get past.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Mechanics : MonoBehaviour
{
    public GameObject MCam;
    public GameObject Zombies;
    public GameObject Players;

    float xpos;
    float ypos;
    float zskin;
    /// <summary>
    /// Seconds between spawns; lowered by score tier and read after each spawn.
    /// </summary>
    float SpawnTimer;
    float gxpos;

    bool Dead;


    void Start()
    {
        SpawnTimer = 1.8F;
        Dead = false;
        GameManager.Score = 0;
        StartCoroutine(Spawns());
    }

    void FixedUpdate()
    {
        GameObject.Find("ScoreText").GetComponent<TextMeshProUGUI>().text = GameManager.Score.ToString("F0");
        GameObject[] Platforms = GameObject.FindGameObjectsWithTag("Platforms");

        foreach (GameObject Platform in Platforms)
        {
            if(Platform.GetComponent<Transform>().position.x <= GameObject.Find("Player").GetComponent<Transform>().position.x - 10)
            {
                Destroy(Platform);
            }
        }

        // Tiers by score. Below 5 nothing changes here, so the 1.8 s interval and the speed
        // Player.Start set both stay. At a score of 30, for example, zombies move 0.0205 per step
        // and spawn every 0.8 s.
        if(GameManager.Score >= 5 && GameManager.Score < 10)
        {
            SpawnTimer = 1.6F;
        }
        else if (GameManager.Score >= 10 && GameManager.Score < 25)
        {
            Player.ZombieSpeed = 0.0175f;
            SpawnTimer = 1;
        }
        else if (GameManager.Score >= 25 && GameManager.Score < 50)
        {
            Player.ZombieSpeed = 0.0205f;
            SpawnTimer = 0.8F;
        }
        else if (GameManager.Score >= 50 && GameManager.Score < 100)
        {
            Player.ZombieSpeed = 0.035f;
            SpawnTimer = 0.6F;
        }
        else if (GameManager.Score >= 100)
        {
            Player.ZombieSpeed = 0.04f;
            SpawnTimer = 0.4F;
        }
    }

    IEnumerator Spawns()
    {
        xpos = 6.4F;
        // laneRoll is -1..1, which picks a lane. skinRoll is 0..93, which picks the prefab by
        // weight: 1 to 3 often, 4 to 6 rarely.
        int laneRoll = UnityEngine.Random.Range(-1, 2);
        // Exact odds: prefab 1 takes 31 of the 94 values, prefabs 2 and 3 take 30 each, and
        // prefabs 4, 5 and 6 take one each.
        int skinRoll = UnityEngine.Random.Range(0, 94);
        if (laneRoll == 1)
        {
            ypos = 1.325F;
        }
        if (laneRoll == 0)
        {
            ypos = 0.075F;
        }
        if (laneRoll == -1)
        {
            ypos = -1.175F;
        }
        if (skinRoll >= 0 && skinRoll < 31)
        {
            zskin = 1;
        }
        if (skinRoll >= 31 && skinRoll < 61)
        {
            zskin = 2;
        }
        if (skinRoll >= 61 && skinRoll < 91)
        {
            zskin = 3;
        }
        if (skinRoll == 91)
        {
            zskin = 4;
        }
        if (skinRoll == 92)
        {
            zskin = 5;
        }
        if (skinRoll == 93)
        {
            zskin = 6;
        }
        // Spawned at x 6.4, then moved into its lane at z 10, the depth every repositioned object
        // in these scripts gets.
        Zombies = Instantiate(Resources.Load("Prefabs/Zombie" + zskin), new Vector3(xpos, 0, 0), Quaternion.identity) as GameObject;
        Zombies.transform.position = new Vector3(xpos, ypos, 10);
        // The wait reads SpawnTimer after the spawn, so a tier change applies to the next gap.
        // Each coroutine starts the next and ends, rather than looping.
        yield return new WaitForSeconds(SpawnTimer);
        StartCoroutine(Spawns());
    }
}

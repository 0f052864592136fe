/*
 * One component serves both the player and the zombies, chosen by the Zombie flag. Awake gives the
 * Animator the selected skin and a zombie id taken from the object name. Zombies walk left through
 * a chain of Movement coroutines and are scored and destroyed past x -1.25. The player changes
 * lane from the keyboard and ends the run on touching a zombie.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public Animator Anims;

    public bool Zombie;
    /// <summary>
    /// Shared by every zombie and set per score tier by Mechanics.
    /// </summary>
    public static float ZombieSpeed;
    /// <summary>
    /// Set by CanvasTouch on a press.
    /// </summary>
    public static bool Touched;
    private bool Colliding;

    private void Awake()
    {
        print(GameManager.CharacterSelected);
        if (!Zombie)
        {
            Anims.SetFloat("SkinSelected", GameManager.CharacterSelected);
        }
        // Spawned zombies carry the prefab name, such as Zombie3(Clone), so the digit picks ZID 3.
        // If a name held several digits, the last matching check, the highest digit, would win.
        if (this.gameObject.name.Contains("1"))
        {
            Anims.SetFloat("ZID", 1);
        }
        if (this.gameObject.name.Contains("2"))
        {
            Anims.SetFloat("ZID", 2);
        }
        if (this.gameObject.name.Contains("3"))
        {
            Anims.SetFloat("ZID", 3);
        }
        if (this.gameObject.name.Contains("4"))
        {
            Anims.SetFloat("ZID", 4);
        }
        if (this.gameObject.name.Contains("5"))
        {
            Anims.SetFloat("ZID", 5);
        }
        if (this.gameObject.name.Contains("6"))
        {
            Anims.SetFloat("ZID", 6);
        }
    }
    private void Start()
    {
        StartCoroutine(Movement());
        // Each new instance resets the shared speed to 0.0125. Mechanics.FixedUpdate overwrites it
        // on its next step once the score is 10 or more.
        ZombieSpeed = 0.0125f;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the object named Player ends the run. The score is added to both currency and total
        // distance, so a run of 17 grants 17 currency.
        if(collision.gameObject.name.Contains("Zombie") && this.gameObject.name == "Player") //End Run
        {
            GameManager.Currency += GameManager.Score;
            GameManager.TotalScore += GameManager.Score;
            GameManager.Attempts++;
            GameManager.Groan = true;
            if (GameManager.Counter < 3)
            {
                GameManager.Counter++;
                SceneManager.LoadScene("Main Menu");
            }
            else
            {
                SceneManager.LoadScene("Main Menu");
            }
            // LoadScene completes on a later frame, so this best-score update still runs for the
            // run just ended.
            if (GameManager.BestScore < GameManager.Score)
            {
                GameManager.BestScore = GameManager.Score;
            }
        }
    }

    void Update()
    {
        // Keeps the animator in step if CharacterSelected changes while the object exists.
        if (Anims.GetFloat("SkinSelected") != GameManager.CharacterSelected)
        {
            Anims.SetFloat("SkinSelected", GameManager.CharacterSelected);
        }
        if (Zombie)
        {
            // A zombie past x -1.25 has cleared the player and scores one point.
            if (this.gameObject.transform.position.x <= -1.25)
            {
                GameManager.Score += 1;
                Destroy(this.gameObject);
            }
        }
        // Key-up moves match the lane taps in Buttons: one 1.25 step, with the y checks keeping
        // the player in the three lanes.
        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            if (!Zombie)
            {
                if (this.gameObject.transform.position.y < 1)
                {
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 1.25F, 10);
                }
            }
        } 
        else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            if (!Zombie)
            {
                if (this.gameObject.transform.position.y > -1)
                {
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y - 1.25F, 10);
                }
            }
        }
    }

    /// <summary>
    /// Each step moves the zombie, waits at least 0.01 s (so at most one step per frame), then
    /// starts a fresh coroutine. Left of x -0.2 the zombie switches to flipX false and a slower
    /// fixed 0.0075 per step until Update removes it. The player runs this once and matches neither
    /// branch.
    /// </summary>
    IEnumerator Movement()
    {
        if (Zombie)
        {
            if (this.gameObject.transform.position.x > -0.2f)
            {
                this.gameObject.GetComponent<Transform>().position = new Vector3(this.gameObject.transform.position.x - ZombieSpeed, this.gameObject.transform.position.y, 10);
                yield return new WaitForSeconds(0.01f);
                StartCoroutine(Movement());
                yield break;
            }
        }

        if (Zombie)
        {
            if (this.gameObject.transform.position.x <= -0.2f)
            {
                this.gameObject.GetComponent<SpriteRenderer>().flipX = false;
                this.gameObject.GetComponent<Transform>().position = new Vector3(this.gameObject.transform.position.x - 0.0075f, this.gameObject.transform.position.y, 10);
                yield return new WaitForSeconds(0.01f);
                StartCoroutine(Movement());
            }
        }
    }
}

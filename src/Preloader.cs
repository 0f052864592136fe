/*
 * Fades a splash image in, holds it, fades it out, then loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour
{
    float progress;
    float alpha;
    private void Awake()
    {
        Screen.SetResolution(1136, 640, true);
    }
    private void Start()
    {
        progress = 0;
    }
    /// <summary>
    /// progress rises by 0.05 per physics step. From 0 to 1 it is the alpha (20 steps), and from 1
    /// to 2 the image holds. Once past 2, alpha drops by 0.1 per step, about 10 steps, before the
    /// load.
    /// </summary>
    private void FixedUpdate()
    {
        if(progress < 1)
        {
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, progress);
            alpha = 1;
        }
        if(progress < 2)
        {
            progress += 0.05f;
        }
        if(progress > 2)
        {
            alpha -= 0.1f;
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
        }
        if(progress > 2 && alpha <= 0)
        {
            SceneManager.LoadScene("Main Menu");
            // Setting progress back below 2 stops further loads while the scene changes.
            progress = 1;
        }
    }
}

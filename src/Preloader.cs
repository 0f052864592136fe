using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Splash screen: fades the image in over 20 steps, holds, fades out over 10, then loads the menu.
/// </summary>
public class Preloader : MonoBehaviour
{
    float i;
    float anims;
    private void Awake()
    {
        Screen.SetResolution(1136, 640, true);
    }
    private void Start()
    {
        i = 0;
    }
    private void FixedUpdate()
    {
        if(i < 1)
        {
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, i);
            anims = 1;
        }
        if(i < 2)
        {
            i += 0.05f;
        }
        if(i > 2)
        {
            anims -= 0.1f;
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, anims);
        }
        if(i > 2 && anims <= 0)
        {
            SceneManager.LoadScene("Main Menu");
            // Setting i back below 2 stops further loads while the scene changes.
            i = 1;
        }
    }
}

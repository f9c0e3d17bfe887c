/*
 * Keeps the camera at a fixed offset from the player, starts background music once, spawns meteors
 * and power-ups at random points, and shows a restart button when the player is deactivated.
 * Update rolls one random number per frame, and the band it falls in decides what spawns; a
 * restart reloads scene 0, which recreates this object but keeps the static music flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public GameObject play;
    public GameObject player;
    private const int MOUSE = 0;
    private Vector3 offset;

    /// <summary>
    /// Zero while the player is active, one once a restart button exists, so only one button is
    /// made per death.
    /// </summary>
    private int active;

    public GameObject hMeteor;
    public GameObject timeSlower;
    public GameObject timeFaster;
    public GameObject twoTimes;
    public GameObject heart;
    private Vector3 pos;
    private float rand;

    public AudioClip bgmusic;
    AudioSource bg;
    public GameObject background;
    /// <summary>
    /// Static, so it survives scene reloads and the music is played only on the first Start.
    /// </summary>
    static bool soundStart;

    void Start()
    {
        // Measured once from the scene layout and held constant afterwards.
        offset = transform.position - player.transform.position;
        background = GameObject.Find("Background");
        bg = background.GetComponent<AudioSource>();
        bg.clip = bgmusic;
        if (!soundStart)
        {
            DontDestroyOnLoad(bg);
            bg.Play();
            soundStart = true;
        }
    }

    /// <summary>
    /// Runs after every Update, so the camera uses the player's position for the current frame.
    /// </summary>
    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }

    void Update()
    {
        // rand is uniform over 0 to 0.5, so a band of width w is hit with chance 2w per frame; the
        // meteor band 0.49895 to 0.5 gives about 0.2 percent, roughly once every 476 frames.
        rand = Random.Range(0.0f, 0.5f);
        if (rand >= 0.49895f)
        {
            // The integer overload of Random.Range excludes its maximum, so these are whole
            // numbers from -5 to 4 and from 20 to 24.
            float x = Random.Range(-5, 5);
            float z = Random.Range(-5, 5);
            float y = Random.Range(20, 25);
            pos = new Vector3(x, y, z);
            Instantiate(hMeteor, pos, Quaternion.identity);
        }
        if (rand <= 0.0003f)
        {
            float x = Random.Range(-5, 5);
            float z = Random.Range(-5, 5);
            float y = 0.5f;
            pos = new Vector3(x, y, z);
            Instantiate(timeSlower, pos, Quaternion.Euler(-90f,0f,0f));
        }
        if (rand >= 0.0003f && rand <= 0.0006f)
        {
            float x = Random.Range(-5, 5);
            float z = Random.Range(-5, 5);
            float y = 0.5f;
            pos = new Vector3(x, y, z);
            Instantiate(timeFaster, pos, Quaternion.Euler(-90f, 0f, 0f));
        }
        if (rand > 0.0006f && rand <= 0.00078f)
        {
            float x = Random.Range(-5, 5);
            float z = Random.Range(-5, 5);
            float y = 0.7f;
            pos = new Vector3(x, y, z);
            Instantiate(heart, pos, Quaternion.Euler(-90f, 0f, 0f));
        }
        if (rand >= 0.0008f && rand <= 0.0011f)
        {
            float x = Random.Range(-5, 5);
            float z = Random.Range(-5, 5);
            float y = 0.7f;
            pos = new Vector3(x, y, z);
            Instantiate(twoTimes, pos, Quaternion.Euler(-90f, 0f, 0f));
        }
        if (player.gameObject.activeSelf == true)
        {
            play.gameObject.SetActive(false);
            active = 0;
        }
        if (player.gameObject.activeSelf == false && active == 0)
        {
            play.gameObject.SetActive(true);
            Instantiate(play);
            Button button = play.GetComponent<Button>();
            button.onClick.AddListener(() => { Restart(); });
            active = 1;
        }
    }
    void Restart()
    {
        Debug.Log("i got clicked");
        SceneManager.LoadScene(0);
    }
}

/*
 * Moves the player with a drag from the point where the mouse was first pressed, and reacts to
 * trigger contacts with tagged objects by changing the score, the shield and the global time
 * scale. Update counts down two timers, one for slow or fast time and one for double score. When
 * they run out, it restores Time.timeScale and the cylinder's material. Input is read in Update
 * and applied in FixedUpdate through the shared pointA, pointB and touchStart fields. Start must
 * find the named scene objects and load the materials from Resources before any collision uses
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public GameObject capsule;
    Rigidbody rb;
    GameObject player;
    public float speed = 10f;
    public GameObject explosion;
    public GameObject plasma;
    public GameObject yellow;
    public GameObject purple;
    public GameObject green;
    public GameObject coinCollected;
    Vector3 pos;
    public Text countT;
    public Vector3 targetPos;
    public bool isMoving;
    const int MOUSE = 0;
    /// <summary>
    /// Current score. It rises by one per capsule, or by two while doubleTime is above zero.
    /// </summary>
    int count;
    public Text gameOver;
    public Text high;
    private Vector2 pointA;
    private Vector2 pointB;
    private bool touchStart;
    /// <summary>
    /// Set to 1 after the first explosion, so a second fatal contact spawns no further explosion
    /// effect.
    /// </summary>
    private int played;
    public int game = 1;

    //audio

    public AudioClip coin;
    public AudioClip explosionAu;
    public AudioClip shieldColl;
    public AudioClip shieldDest;
    public AudioClip slow;
    public AudioClip fast;
    public AudioClip coins;

    AudioSource coinSource;
    AudioSource explosionSource;
    AudioSource shieldCollSource;
    AudioSource shieldDestSource;
    AudioSource slowSource;
    AudioSource fastSource;
    AudioSource coinsSource;

    public GameObject obj;
    public GameObject explode;
    public GameObject shieldCollObj;
    public GameObject shieldDestObj;
    public GameObject slower;
    public GameObject faster;
    public GameObject coinObject;
    //material swap
    public GameObject cylinder;

    public GameObject meteor;

    //time variables

    public float targetTime = 0.0f;
    /// <summary>
    /// Seconds of double score left. A Star pickup sets it to 5.
    /// </summary>
    private float doubleTime = 0.0f;

    //materials

    private bool shield = false;

    private Material shieldMat;
    private Material normalMat;
    private Material doubleMat;
    private Material cylinderMat;
    private Material slowMat;
    private Material fastMat;

    //score

    private static int highscore = 0;
    private bool cylflag = false;

    void Start()
    {
        // Time.timeScale is global and survives a scene reload, so a restart during a slow or fast
        // effect would otherwise keep that speed.
        Time.timeScale = 1;
        targetPos = transform.position;
        isMoving = false;
        rb = GetComponent<Rigidbody>();
        player = GameObject.Find("Cube");
        count = 0;
        countT.text = "Score - " + count.ToString();
        //sound stuff
        obj = GameObject.Find("Coin");
        explode = GameObject.Find("Explode");
        shieldCollObj = GameObject.Find("Coll");
        shieldDestObj = GameObject.Find("Dest");
        slower = GameObject.Find("Slow");
        faster = GameObject.Find("Fast");
        // Looks up the same name as obj, so coinsSource and coinSource resolve to the same
        // AudioSource and the two clips share it.
        coinObject = GameObject.Find("Coin");
        coinSource = obj.GetComponent<AudioSource>();
        explosionSource = explode.GetComponent<AudioSource>();
        shieldCollSource = shieldCollObj.GetComponent<AudioSource>();
        shieldDestSource = shieldDestObj.GetComponent<AudioSource>();
        slowSource = slower.GetComponent<AudioSource>();
        fastSource = faster.GetComponent<AudioSource>();
        coinsSource = coinObject.GetComponent<AudioSource>();

        //material stuff
        shieldMat = Resources.Load("Shield", typeof(Material)) as Material;
        normalMat = Resources.Load("Normal", typeof(Material)) as Material;
        doubleMat = Resources.Load("Double", typeof(Material)) as Material;
        cylinderMat = Resources.Load("Cylinder", typeof(Material)) as Material;
        slowMat = Resources.Load("Yellow", typeof(Material)) as Material;
        fastMat = Resources.Load("Purple", typeof(Material)) as Material;

        //score
        highscore = PlayerPrefs.GetInt("highscore", highscore);
    }

    void Update()
    {
        // targetTime falls by scaled deltaTime, so effects last longer in real time when slowed: 3
        // seconds at 0.7 take about 4.3 real seconds, and 4 seconds at 1.3 take about 3.1.
        if (targetTime > 0)
        {
            targetTime -= Time.deltaTime;
        }
        else
        {
            // Runs every frame once the time effect has ended, so a timeScale set elsewhere is put
            // back to 1 here.
            Time.timeScale = 1;
            // Keeps the double-score material while that timer is still running.
            if (doubleTime <= 0)
            {
                cylinder.GetComponent<Renderer>().material = cylinderMat;
            }
        }

        if(doubleTime > 0)
        {
            doubleTime -= Time.deltaTime;
        }
        else
        {
            // Restores the cylinder only when no slow or fast effect is active, so the yellow or
            // purple material stays until targetTime ends.
            if(Time.timeScale == 1)
            {
                cylinder.GetComponent<Renderer>().material = cylinderMat;
            }
        }

        if (Input.GetMouseButtonDown(MOUSE))
        {
            // pointA is the drag origin and is fixed only on the first press of a drag.
            if(!touchStart)
            {
                pointA = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            touchStart = true;
        }

        // While the button is held, pointB follows the cursor. Releasing it clears touchStart, so
        // FixedUpdate stops moving the player.
        if (Input.GetMouseButton(MOUSE))
        {
            touchStart = true;
            pointB = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            touchStart = false;
        }
            
    }

    private void FixedUpdate()
    {
        if (touchStart)
        {
            // Example: a drag of (30, 40) pixels has length 50 and is clamped to (0.6, 0.8). Drags
            // shorter than one pixel are left as they are, which gives slower movement.
            Vector2 offset = pointB - pointA;
            Vector2 direction = Vector2.ClampMagnitude(offset, 1.0f);
            moveCharacter(direction);
        }
    }

    void moveCharacter(Vector2 direction)
    {
        // Moves the object found as Cube, not necessarily this one. Inside FixedUpdate,
        // Time.deltaTime returns the fixed timestep.
        player.transform.Translate(new Vector3(direction.x, 0, direction.y) * speed * Time.deltaTime);
        // LookRotation needs a non-zero vector, so the facing is only updated when there is a
        // direction.
        if (direction.x != 0 || direction.y != 0)
        {
            player.transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y));
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Capsule"))
        {
            other.gameObject.SetActive(false);
            // Uses the integer overload: the result is a whole number from -6 to 5, because the
            // upper bound is exclusive.
            float value1 = UnityEngine.Random.Range(-6, 6);
            float value2 = UnityEngine.Random.Range(-6, 6);
            pos = new Vector3(value1, 0.38f, value2);
            Instantiate(capsule, pos, Quaternion.identity);
            Instantiate(coinCollected, transform.position, Quaternion.identity);
            count++;
            if(doubleTime > 0)
            {
                count++;
            }
            // The new high score is written to PlayerPrefs at once, so it is kept even if the run
            // ends later.
            if (count > highscore)
            {
                PlayerPrefs.SetInt("highscore", count);
                highscore = count;
            }
            // Counting by two can skip a multiple of ten, for example 9 to 11, so during double
            // score a remainder of 1 also spawns a meteor. Going from 8 to 10 triggers the first
            // test instead.
            if (count % 10 == 0 || (doubleTime > 0 && count % 10 == 1))
            {
                float val1 = UnityEngine.Random.Range(-6, 6);
                float val2 = UnityEngine.Random.Range(-6, 6);
                // The meteor's height is a whole number from 4 to 7.
                float val3 = UnityEngine.Random.Range(4, 8);
                pos = new Vector3(val1, val3, val2);
                Instantiate(meteor, pos, Quaternion.identity);
            }
            countT.text = "Score - " + count.ToString();
            coinSource.clip = coin;
            coinSource.Play();

        }
        else if (other.gameObject.CompareTag("Meteor"))
        {
            // Without a shield the contact ends the run. With one, the shield is used up and play
            // continues.
            if (!shield)
            {
                if (played == 0)
                {
                    Instantiate(explosion, transform.position, Quaternion.identity);
                    played = 1;
                }
                gameOver.text = "Game Over";
                high.text = "Highscore - " + highscore.ToString();
                game = 0;
                // Deactivating this object stops its Update and trigger handling, so both
                // countdown timers freeze here.
                gameObject.SetActive(false);
                explosionSource.clip = explosionAu;
                explosionSource.Play();
            }
            else
            {
                Instantiate(plasma, transform.position, Quaternion.identity);
                gameObject.GetComponent<Renderer>().material = normalMat;
                // The shield is a single flag, so one hit removes it however many hearts were
                // collected.
                shield = false;
                shieldDestSource.clip = shieldDest;
                shieldDestSource.Play();
            }

        }
        else if (other.gameObject.CompareTag("Bullet"))
        {
            if (!shield)
            {
                gameOver.text = "Game Over";
                high.text = "Highscore - " + highscore.ToString();
                game = 0;
                gameObject.SetActive(false);
                if (played == 0)
                {
                    Instantiate(explosion, transform.position, Quaternion.identity);
                    played = 1;
                }
                explosionSource.clip = explosionAu;
                explosionSource.Play();
            }
            else
            {
                gameObject.GetComponent<Renderer>().material = normalMat;
                Instantiate(plasma, transform.position, Quaternion.identity);
                shield = false;
                shieldDestSource.clip = shieldDest;
                shieldDestSource.Play();
            }
        }
        else if(other.gameObject.CompareTag("Time"))
        {
            slowSource.clip = slow;
            slowSource.Play();
            // Slow and fast pickups share targetTime, so a new one replaces any running time
            // effect and restarts its countdown.
            Time.timeScale = .7f;
            other.gameObject.SetActive(false);
            targetTime = 3f;
            Instantiate(yellow, transform.position, Quaternion.identity);
            cylinder.GetComponent<Renderer>().material = slowMat;
        }
        else if(other.gameObject.CompareTag("FastTime"))
        {
            fastSource.clip = fast;
            fastSource.Play();
            Time.timeScale = 1.3f;
            other.gameObject.SetActive(false);
            targetTime = 4f;
            Instantiate(purple, transform.position, Quaternion.identity);
            cylinder.GetComponent<Renderer>().material = fastMat;
        }
        else if(other.gameObject.CompareTag("Heart"))
        {
            other.gameObject.SetActive(false);
            shield = true;
            shieldCollSource.clip = shieldColl;
            shieldCollSource.Play();
            gameObject.GetComponent<Renderer>().material = shieldMat;
            Instantiate(plasma, transform.position, Quaternion.identity);
        }
        else if(other.gameObject.CompareTag("Star"))
        {
            other.gameObject.SetActive(false);
            // A new Star resets the timer to 5 seconds rather than adding to it.
            doubleTime = 5f;
            coinsSource.clip = coins;
            coinsSource.Play();
            cylinder.GetComponent<Renderer>().material = doubleMat;
            Instantiate(green, transform.position, Quaternion.identity);
        }
    }
}

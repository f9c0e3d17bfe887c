/*
 * Makes a falling meteor destroy any power-up it touches, tagged Time, FastTime, Heart or Star,
 * and destroy itself once it enters a trigger tagged Floor.
 */
using UnityEngine;

public class HugeMeteor : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // Looks up the object named Cube each time a meteor is spawned.
        player = GameObject.Find("Cube");
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Time"))
        {
            // Time powerup object destroy
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("FastTime"))
        {
            // Fast Time powerup object destroy
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("Heart"))
        {
            // Health powerup object destroy
            Destroy(other.gameObject);
        }
        if (other.gameObject.CompareTag("Star"))
        {
            // 2X powerup object destroy
            Destroy(other.gameObject);
        }
        // Only the floor removes the meteor itself; power-ups are removed without stopping its
        // fall.
        if (other.gameObject.CompareTag("Floor"))
        {
            // Asteroid destroy
            Destroy(gameObject);
        }
    }
}

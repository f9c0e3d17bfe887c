/*
 * Moves a projectile in a straight horizontal line at a random speed, and sends it back to a fixed
 * start point with a new random direction whenever it enters a trigger tagged Walls or Cube.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject bullet;
    private Vector3 direction;
    public GameObject player;
    private Rigidbody rb;
    private float speed;
    private Vector3 startPos;

    void Start()
    {
        // Chosen once per bullet, so every respawn returns to this same point, within half a unit
        // of the origin at height 0.68.
        startPos = new Vector3(Random.Range(-0.5f, 0.5f), 0.68f, Random.Range(-0.5f, 0.5f));
        // The y part is zero before normalizing, so travel stays horizontal at unit length and
        // speed alone sets the pace.
        direction = new Vector3(Random.Range(-1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f)).normalized;
        speed = Random.Range(4f, 6f);
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes speed units per second, independent of frame rate.
        bullet.transform.position += direction * speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Walls"))
        {
            gameObject.transform.position = startPos;
            direction = new Vector3(Random.Range(-1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f)).normalized;
        }
        if (other.gameObject.CompareTag("Cube"))
        {
            gameObject.transform.position = startPos;
            direction = new Vector3(Random.Range(-1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f)).normalized;
        }
    }
}

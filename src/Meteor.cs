/*
 * Removes pickups tagged Time, FastTime, Heart or Star when this meteor's trigger touches them; on
 * touching the Floor it destroys itself and spawns the meteor object at a random point above the
 * area.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject meteor;
    Vector3 pos;
    public GameObject player;
    void Start()
    {
        player = GameObject.Find("Cube");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Time"))
        {
            Destroy(other.gameObject);
        }
        if(other.gameObject.CompareTag("FastTime"))
        {
            Destroy(other.gameObject);
        }
        if(other.gameObject.CompareTag("Heart"))
        {
            Destroy(other.gameObject);
        }
        if(other.gameObject.CompareTag("Star"))
        {
            Destroy(other.gameObject);
        }
        if(other.gameObject.CompareTag("Floor"))
        {
            // Unity destroys the object after the current frame, so the spawn below still runs.
            Destroy(gameObject);
            // Integer arguments pick the int overload with an exclusive maximum, so x and z fall
            // in -6..5 and y in 4..7.
            float x = Random.Range(-6, 6);
            float z = Random.Range(-6, 6);
            float y = Random.Range(4, 8);
            pos = new Vector3(x, y, z);
            Instantiate(meteor, pos, Quaternion.identity);
        }
    }
}

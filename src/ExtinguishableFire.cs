/*
 * A fire that particles can put out: Extinguish stops the fire's own particle system, on the same
 * GameObject.
 */
using UnityEngine;

public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}

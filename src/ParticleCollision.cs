/*
 * Puts out any fire its particles hit: when this GameObject's particle system collides with an
 * object, each collision event is checked for an ExtinguishableFire component and that component's
 * Extinguish is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{


    /// <summary>
    /// Reused buffer that GetCollisionEvents refills on every collision, so no new list is
    /// allocated each time.
    /// </summary>
    List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();
    ParticleSystem m_ParticleSystem;


    void Start()
    {
        //Fetch the ParticleSystem from the GameObject
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other)
    {
        //Get the current number of collision events
        int events = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        // Loops to the count returned rather than the list's length, since only that many entries
        // belong to this collision.
        for (int i = 0; i < events; i++)
        {
            //Check if the other particle has the ExtinguishableFire script attached to it
            ExtinguishableFire fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();

            //If it is on fire, it will have the script, so extinguish it
            if (fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}

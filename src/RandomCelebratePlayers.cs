/*
 * While enabled, each collision zeroes the body's velocity and kicks it upward with a random
 * impulse between 1 and 2.5.
 */
using UnityEngine;

public class RandomCelebratePlayers : MonoBehaviour
{
    

    private void OnCollisionEnter(Collision collision)
    {
        if (this.enabled) { 
        this.GetComponent<Rigidbody>().velocity=Vector3.zero;
            this.GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(1.0f, 2.5f), 0), ForceMode.Impulse);
        }
    }
}

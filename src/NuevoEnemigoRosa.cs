/*
 * Launches in a random 3D direction and renormalizes its velocity every physics step, so bounces
 * change its direction but never its speed.
 */
using UnityEngine;

public class NuevoEnemigoRosa : MonoBehaviour
{
    Rigidbody rb;
    [SerializeField]private float maxVelocidad = 30;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = (Random.onUnitSphere * maxVelocidad);
    }
    void FixedUpdate()
    {
        
        // A zero velocity stays zero, since its normalized vector is zero.
        rb.velocity = (maxVelocidad * rb.velocity.normalized);
    }

}

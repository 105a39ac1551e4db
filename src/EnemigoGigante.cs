/*
 * Moves each physics step straight toward one Transform at velocidad units per second, and stops
 * on arrival.
 */
using UnityEngine;

public class EnemigoGigante : MonoBehaviour
{
    [SerializeField] private Transform aMover;
    [SerializeField] private float velocidad=1;

    void FixedUpdate()
    {
        transform.position = Vector3.MoveTowards(transform.position, aMover.position, velocidad * Time.deltaTime);
    }
}

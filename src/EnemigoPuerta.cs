/*
 * Does nothing at runtime, because its FixedUpdate body is empty.
 */
using UnityEngine;

public class EnemigoPuerta : MonoBehaviour
{
    void FixedUpdate()
    {
    }
}

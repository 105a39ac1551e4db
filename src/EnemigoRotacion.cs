/*
 * Spins about its local Z axis by velocidad degrees every physics step, without scaling by time.
 */
using UnityEngine;

public class EnemigoRotacion : MonoBehaviour
{
    [SerializeField] private float velocidad = 4f;

    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, velocidad));
    }
}

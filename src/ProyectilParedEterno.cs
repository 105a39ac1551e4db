/*
 * Destroys this object as soon as no camera renders it.
 */
using UnityEngine;

public class ProyectilParedEterno : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}

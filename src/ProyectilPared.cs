/*
 * A resettable projectile that returns to its start point, stopped and unrotated, whenever it hits
 * an enemy or leaves the camera view. If it hits a destructible enemy after having moved, it also
 * plays the death particles and sound and destroys that enemy.
 */
using UnityEngine;

public class ProyectilPared : MonoBehaviour
{
    [SerializeField] ParticleSystem muerteEnemigo;
    AudioManager audioManager;

    Vector3 posInicial;
    Quaternion rotInicial;
    private Rigidbody rb;

    void Start()
    {
        posInicial = transform.position;
        rotInicial = transform.rotation;
        rb = GetComponent<Rigidbody>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    void OnCollisionEnter(Collision col)
    {
        // The position check ignores contacts while the projectile still sits at its start point.
        if (col.gameObject.tag == "EnemigoDestruible" && transform.position != posInicial)
        {
            PosicionInicial();
            muerteEnemigo.transform.position = col.transform.position;
            muerteEnemigo.Play();
            audioManager.PlaySonidoMuerte();
            Destroy(col.gameObject);
        }
        else if (col.gameObject.tag == "Enemigo")
        {
            PosicionInicial();
        }
    }
    private void OnBecameInvisible()
    {
        PosicionInicial();
    }
    private void PosicionInicial()
    {
        transform.position = posInicial;
        // Velocities are cleared so it rests at the start instead of flying off again.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        transform.rotation = rotInicial;
    }

}

/*
 * Patrols between points set in the inspector. GameManager calls MoverEnemigo each physics step,
 * since the class has no update of its own.
 */
using UnityEngine;

public class Enemigo : MonoBehaviour
{
    [SerializeField] private Transform[] puntosMovimiento;
    [SerializeField] private float velocidad;

    private int random;
    Vector3 estaQuieto;
    Vector3 aMover = new Vector3();

    void Start()
    {
        transform.position = puntosMovimiento[0].position;
        aMover = puntosMovimiento[0].position;
    }
    public void MoverEnemigo()
    {
        // If the position has not changed since the last call, the target was reached, so a new
        // random point is picked. Picking the same point again just waits one more call.
        if (estaQuieto == transform.position)
        {
            random = Random.Range(0, puntosMovimiento.Length);
            aMover = puntosMovimiento[random].position;
        }
        estaQuieto = transform.position;

        transform.position = Vector3.MoveTowards(transform.position, aMover, velocidad * Time.deltaTime);
    }
}

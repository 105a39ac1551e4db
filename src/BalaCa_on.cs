/*
 * A cannon shell that moves straight toward a target Transform set by Cañon once activated, and
 * destroys itself on its first collision with anything.
 */
using UnityEngine;

public class BalaCañon : MonoBehaviour
{
    private Transform _termina;
    public Transform termina
    {
        get
        {
            return _termina;
        }
        set
        {
            _termina = value;
        }
    }

    public bool activado;
    void FixedUpdate()
    {
        if (activado)
        {
            MoverBala();
        }
    }
    public void MoverBala()
    {
        // Moves 20 units per second. MoveTowards never overshoots, so a shell that reaches its
        // target without hitting anything stays there.
        transform.position = Vector3.MoveTowards(transform.position, termina.position, 20 * Time.deltaTime);
    }

    void OnCollisionEnter(Collision col)
    {
            Destroy(gameObject);
    }
}

/*
 * Fires a BalaCañon from the muzzle toward a fixed impact Transform at a steady interval,
 * parenting each shell to the cannon.
 */
using UnityEngine;

public class Cañon : MonoBehaviour
{
    [SerializeField]private float timerateBala = 4;
    public BalaCañon balaPrefab;
    public Transform puntaCañon;
    public Transform choqueBala;

    // Start is called before the first frame update
    void Start()
    {
        // The first shot comes after 0.2 s, then one every timerateBala seconds. The rate is read
        // once here, so later changes have no effect.
        InvokeRepeating(nameof(Disparar), 0.2f, timerateBala);
    }

    private void Disparar()
    {
        BalaCañon bala = Instantiate(balaPrefab, puntaCañon.position, puntaCañon.rotation, this.transform);
        bala.termina = choqueBala;
        bala.activado = true;
    }
}

/*
 * Holds the destination that Player moves to on entering a Transportador trigger.
 */
using UnityEngine;

public class Teletransportador : MonoBehaviour
{
    [SerializeField] private Transform _teleFinal;
    public Transform teleFinal { get => _teleFinal; }
}

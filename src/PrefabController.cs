/*
 * Sets this mesh's shared material to the entry indexed by the saved Color value, so materiales
 * needs entries 0 and 1.
 */
using UnityEngine;

public class PrefabController : MonoBehaviour
{
    [SerializeField] private Material[] materiales;
    public void CambiarMaterial()
    {
        gameObject.GetComponent<MeshRenderer>().sharedMaterial = materiales[PlayerPrefs.GetInt("Color",0)];
    }
}

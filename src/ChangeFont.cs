/*
 * Replaces the font on every loaded TextMeshProUGUI with one chosen asset. FindObjectsOfTypeAll
 * also returns inactive objects, so hidden menus change too.
 */
using UnityEngine;
using TMPro;

public class ChangeFont : MonoBehaviour
{
    [SerializeField] private TMP_FontAsset fuenteACambiar;
    void Start()
    {
        
        TextMeshProUGUI[] Expositores = Resources.FindObjectsOfTypeAll<TextMeshProUGUI>();
        foreach (var Expo in Expositores)
        {
            Expo.font = fuenteACambiar;
        }
    }
}

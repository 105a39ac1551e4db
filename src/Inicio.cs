/*
 * Runs a level's opening sequence. It shows the intro menus, waits 3.5 seconds and hides them. It
 * then sets GameManager.iniciado so play begins, and starts the music and the start sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inicio : MonoBehaviour
{
    [SerializeField] private GameObject[] menusInicio;

    AudioManager audioM;

    void Awake()
    {
        audioM = GetComponent<AudioManager>();
        StartCoroutine(nameof(InicioNiveles));
        
    }
    IEnumerator InicioNiveles()
    {
        // Cleared first because the static flag keeps its value from the previous level.
        GameManager.iniciado = false;
        if (menusInicio != null)
        {
            foreach (var menus in menusInicio)
            {
                menus.SetActive(true);
            }
        }
            // This wait uses scaled time; GameManager.Start sets timeScale back to 1 so it
            // completes.
            yield return new WaitForSeconds(3.5f);
        if (menusInicio != null)
        {
            foreach (var menus in menusInicio)
            {
                menus.SetActive(false);
            }
        }
        GameManager.iniciado = true;
        audioM.PlayMusica();
        audioM.PlaySonidoInicio();
    }
}

/*
 * Switches the main menu between a violet and a red scheme and saves the choice. CambiarColor
 * flips paired violet and red objects and stores the new state under Color. It then refreshes the
 * matching settings menu and recolors the level-select buttons from BotonesMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{
    public GameObject[] violeta, rojo;
    private BotonesMenu botones;
    [SerializeField] private BotonesMenuAjustes[] menuAjustes;
    /// <summary>
    /// False is violet and true is red. It starts false, and only CambiarColor flips it.
    /// </summary>
    private bool activo;

    void Start()
    {
        // Levels set the time scale to 0 on pause, win or lose, so it is restored when the menu
        // loads.
        Time.timeScale = 1;
        botones = GetComponent<BotonesMenu>();

        if (PlayerPrefs.GetInt("Color") == 1) //Rojo
        {
            // One toggle from the initial violet state reaches red.
            CambiarColor();
        }
    }
    public void CambiarColor()
    {
        for (int i = 0; i < violeta.Length; i++)
        {
            // Objects are set from the state before the flip, so from violet, red turns on and
            // violet turns off. rojo must be at least as long as violeta.
            rojo[i].gameObject.SetActive(!activo);
            violeta[i].gameObject.SetActive(activo);
        }

        activo = !activo;

        if (activo)
        {
            PlayerPrefs.SetInt("Color", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Color", 0);
        }
        int c = PlayerPrefs.GetInt("Color", 0);
        // The settings menu for the active scheme is picked by the saved value, so menuAjustes
        // needs entries 0 and 1.
        menuAjustes[c].ComprobarMusica();
        menuAjustes[c].ComprobarSonidos();
        ColorBotonesNiveles();
    }
    private void ColorBotonesNiveles()
    {
        foreach (var boton in botones.lvls)
        {

            boton.transition = Selectable.Transition.ColorTint;
            ColorBlock cb = boton.colors;

            if (!activo)
            {
                // The violet scheme gets its own normal and disabled tints; red uses yellow and an
                // orange tint.
                cb.normalColor = new Color(0, 213f / 255f, 1, 1);
                cb.disabledColor = new Color(125f / 255f, 0, 179f / 255f, 1);
            }
            else
            {
                cb.normalColor = Color.yellow;
                cb.disabledColor = new Color(255f / 255f, 0.3616317f, 0, 1);
            }

            boton.colors = cb;
        }
        Color color;
        if (!activo)
            color = Color.blue;
        else
            color = Color.white;
        botones.pasarNivel[0].image.color = color;
        botones.pasarNivel[1].image.color = color;
    }
}

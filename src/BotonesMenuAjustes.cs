/*
 * Settings-menu toggles for music and sound. Each button cycles a saved PlayerPrefs index through
 * its sprite array, swaps the button image to match, and applies the volume with the same formulas
 * AudioManager uses. Start, and ColorManager after a color change, re-apply the saved state
 * through the Comprobar methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonesMenuAjustes : MonoBehaviour
{
    [SerializeField] private Button btnMusica, btnSonidos;
    [SerializeField] private Sprite[] musica,sonidos;
    [SerializeField] private AudioSource ASmusica, ASsonidos;

    private void Start()
    {
        ComprobarMusica();
        ComprobarSonidos();
    }

    public void BtnCambiarMusica()
    {
        int indice;
        indice = PlayerPrefs.GetInt("Musica", 0);


        // Wraps to 0 after the last sprite, so with two sprites the value alternates 0, 1, 0.
        if (indice == musica.Length - 1)
        {

            indice = 0;
        }
        else
        {
            indice++;
        }

        btnMusica.GetComponent<Image>().sprite = musica[indice];
        PlayerPrefs.SetInt("Musica",indice);
        // 0 is music on at full volume; anything else mutes.
        ASmusica.volume = (PlayerPrefs.GetInt("Musica", 0) == 0 ? 1 : 0);
        ASsonidos.Play();
    }

    public void BtnCambiarSonido()
    {
        int indice;
        indice = PlayerPrefs.GetInt("Sonidos", 3);

        // The default of 3 means the sprite array must hold at least four entries; 3 wraps to 0,
        // which mutes effects.
        if (indice == sonidos.Length - 1)
        {
            indice = 0;
        }
        else
        {
            indice++;
        }

        btnSonidos.GetComponent<Image>().sprite = sonidos[indice];
        PlayerPrefs.SetInt("Sonidos", indice);
        // Stored level times 0.33, so 0 to 3 gives 0 to 0.99; the click then plays at the new
        // volume.
        ASsonidos.volume = PlayerPrefs.GetInt("Sonidos", 3) * 0.33f;
        ASsonidos.Play();
    }
    public void ComprobarMusica()
    {
        btnMusica.GetComponent<Image>().sprite = musica[PlayerPrefs.GetInt("Musica", 0)];

        ASmusica.volume = (PlayerPrefs.GetInt("Musica", 0) == 0 ? 1 : 0);
    }
    public void ComprobarSonidos()
    {
        btnSonidos.GetComponent<Image>().sprite = sonidos[PlayerPrefs.GetInt("Sonidos", 3)];
        ASsonidos.volume = PlayerPrefs.GetInt("Sonidos", 3) * 0.33f;
    }

    public void BtnMedallas()
    {
        ASsonidos.Play();
    }
}

/*
 * Main-menu button handlers. Start locks level buttons beyond the highest unlocked level saved by
 * WinOrLose. The level-select panels are paged with next and back buttons, which are shown or
 * hidden at the ends. Other buttons toggle canvases, open the leaderboard or sign in to Google
 * Play Games, and open a store page. Most handlers play the click AudioSource on this GameObject,
 * and ColorManager reads lvls and pasarNivel to recolor them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BotonesMenu : MonoBehaviour
{   
    /// <summary>
    /// Index 0 is the back button and index 1 is the next button.
    /// </summary>
    public Button[] pasarNivel;
    public GameObject[] paneles;
    public GameObject pantallaAnuncio;
    [SerializeField] private Canvas MenuLvls, canvasDonate;
    [SerializeField] private Button[] niveles;
    public Button[] lvls { get => niveles;}
    /// <summary>
    /// Index of the last panel shown. It starts at 0 and only the paging handlers change it.
    /// </summary>
    private int indicePaneles;

    AudioSource ASsonidos;
    void Start()
    {
        ASsonidos = GetComponent<AudioSource>();
        int maxLvl = PlayerPrefs.GetInt("maxLvlAO", 1);

        for (int i = 0; i < niveles.Length; i++)
        {
            // Button i is level i+1: with maxLvl 3, buttons 0 to 2 stay clickable and buttons 3
            // onward are disabled.
            if ((i + 1) > maxLvl)
                niveles[i].interactable = false;
        }
    }

    public void BtnCargarNivel(int lvl)
    {
        ASsonidos.Play();
        // Scene names are Nivel plus the number, so 4 loads Nivel4.
        SceneManager.LoadScene("Nivel" + lvl);
    }
    public void BtnPlayReturn()
    {
        if (MenuLvls.isActiveAndEnabled)
        {
            MenuLvls.gameObject.SetActive(false);
        }
        else
        {
            MenuLvls.gameObject.SetActive(true);
        }
        ASsonidos.Play();
    }
    public void BtnPasarNivel()
    {
        indicePaneles++;
        // Earlier panels are left active; each new one is switched on as well.
        paneles[indicePaneles].SetActive(true);
        if (indicePaneles == paneles.Length - 1)
        {
            pasarNivel[1].gameObject.SetActive(false); //Apaga el boton Next
        }
        if (indicePaneles == 1)
        {
            pasarNivel[0].gameObject.SetActive(true); //Prende el boton back
        }
        ASsonidos.Play();
    }
    public void BtnRetrocederNivel()
    {
        paneles[indicePaneles].SetActive(false);
        indicePaneles--;
        if (indicePaneles == 0)
        {
            pasarNivel[0].gameObject.SetActive(false);  //Apaga el boton back
        }
        // Stepping back from the last panel to the one before it brings the next button back.
        if (indicePaneles == (paneles.Length) - 2)
        {
            pasarNivel[1].gameObject.SetActive(true);   //Prende el boton next
        }
        ASsonidos.Play();
    }
    public void BtnDonate()
    {
        if (canvasDonate.isActiveAndEnabled)
        {
            canvasDonate.gameObject.SetActive(false);
        }
        else
        {
            canvasDonate.gameObject.SetActive(true);
        }
        pantallaAnuncio.SetActive(true);
        ASsonidos.Play();
    }
    public void BtnNetxDonate()
    {
        pantallaAnuncio.SetActive(false);
        ASsonidos.Play();
    }
    public void MostrarRanking()
    {
        ASsonidos.Play();
        // Shows the leaderboard only for a signed-in player. Otherwise it starts sign-in, and this
        // tap does not open the leaderboard.
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            GPG_Iplementacion.SignIn();
        }
    }
    public void BtnPelviTo()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.studio");
    }
}

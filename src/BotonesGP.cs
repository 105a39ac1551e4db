/*
 * UI button handlers for the in-level screens: go to the main menu, reload the current scene by
 * its name, or load the next level named in the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BotonesGP : MonoBehaviour
{
    [SerializeField] private string siguienteNivel;
    public void BtnMenu()
    {
        Debug.Log("MENU PRINCIPAL");
        SceneManager.LoadScene("MenuPrincipal");
    }
    public void BtnVolverAJugar()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void BtnSiguienteNivel()
    {
        SceneManager.LoadScene(siguienteNivel);
    }

}

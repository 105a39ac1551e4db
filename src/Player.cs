/*
 * Handles the player's deaths, goal, teleports and moves between screen sections. Collisions with
 * enemies and leaving the camera view respawn the player at posInicial. Trigger tags route to
 * WinOrLose, to a Teletransportador destination, or to MoverEscena, which shifts the player across
 * and shows the next scene section. Timer, WinOrLose and AudioManager are found by type at Start.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private GameObject[] escenas;
    int contadorEscenas;
    [SerializeField] private ParticleSystem partMuerte;
    AudioManager audioManager;
    Timer cronometro;
    /// <summary>
    /// Respawn point. It starts at the level spawn and MoverEscena moves it; being exactly here
    /// counts as not having moved yet.
    /// </summary>
    Vector3 posInicial;
    WinOrLose winlvl;


    void Start()
    {
        posInicial = transform.position;
        cronometro = FindObjectOfType<Timer>();
        winlvl = FindObjectOfType<WinOrLose>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    void OnCollisionEnter(Collision col)
    {
        // Plain enemies only kill once the player has left the spawn point, so one touching the
        // spawn can't kill repeatedly. Destructible enemies always kill.
        if ((col.gameObject.tag == "Enemigo" && transform.position != posInicial) || col.gameObject.tag == "EnemigoDestruible")
        {
            MuerePersonaje();
        }
        else if (col.gameObject.tag == "EnemigoGigante")
        {
            // Only the displayed text is set here; the Timer's value does not change.
            cronometro._texto.text = "00.00";
            MuerePersonaje();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Win")
        {
            audioManager.PlaySonidoWin();
            winlvl.YouWin();
            // YouWin has just set the time scale to 0, so this call does not count down and the
            // display keeps the score.
            cronometro.ActualizarTimer();
        }
        else if (other.gameObject.tag == "Transportador")
        {
            transform.position = other.gameObject.GetComponent<Teletransportador>().teleFinal.position;
        }
        else if (other.gameObject.tag == "MoverEscena")
        {
            MoverEscena();
        }
    }

    void OnBecameInvisible()
    {
        // Leaving the view only kills during play; after a win, a loss or a pause, loseOWin is
        // true.
        if (!winlvl.loseOWin && transform.position != posInicial)
        {
            MuerePersonaje();
        }
    }
    void MuerePersonaje()
    {
        partMuerte.transform.position = transform.position;
        partMuerte.Play();
        audioManager.PlaySonidoMuerte();
        // There is no death limit; the player restarts from posInicial while the clock keeps
        // running.
        transform.position = posInicial;
    }

    public void MoverEscena()
    {
        if (escenas != null)
        {
            Camera cam = Camera.main;
            Vector3 pos = cam.WorldToViewportPoint(transform.position);
            Vector3 x = transform.position;

            // Near the left or right tenth of the view, the player is mirrored to the other side
            // and pulled 4% toward the center: x = 10 becomes -9.6.
            if (pos.x > 0.9 || pos.x < 0.1)
            {
                x.x = -(x.x + (-x.x * 4.0f / 100.0f));
            }
            transform.position = x;
            // The new spot becomes the respawn point for this section.
            posInicial = transform.position;

            contadorEscenas++;
            Debug.Log("ContadorEscenas: " + contadorEscenas);

            // Only the section matching the counter stays active; a counter past the last index
            // leaves all sections off.
            for (int i = 0; i < escenas.Length; i++)
            {
                if (i == contadorEscenas)
                    escenas[i].SetActive(true);
                else
                    escenas[i].SetActive(false);
            }
        }
    }

}

/*
 * Runs each level's physics-step loop. Once Inicio flags the start, it counts down the Timer and
 * applies joystick movement. It ends the level through WinOrLose when time runs out and moves
 * every patrolling Enemigo.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [SerializeField] private Enemigo[] enemigos;
    /// <summary>
    /// Static so Inicio can set it without a reference. It keeps its value across scene loads,
    /// which is why Inicio resets it.
    /// </summary>
    public static bool iniciado = false;

    private Timer cronometro;
    private WinOrLose winOrlose;
    private bool _gameOver;
    public bool gameOver { get => _gameOver; }
    private AudioManager audio;

    void Start()
    {
        Debug.Log(iniciado.ToString());
        cronometro = GetComponent<Timer>();
        winOrlose = GetComponent<WinOrLose>();
        audio = GetComponent<AudioManager>();
        Time.timeScale = 1;
    }

    void FixedUpdate()
    {
        if (iniciado)
        {
            cronometro.ActualizarTimer();
            PlayerJoystick.JoystickMove();
        }
        // Runs whenever the countdown is at or below zero, and shows exactly 00.00 even if the
        // last step went slightly negative.
        if (cronometro.timer <= 0)
        {
            cronometro._texto.text = "00.00";
            audio.PlaySonidoGameOver();
            winOrlose.YouLose();
            
        }
        // Enemies move even during the opening countdown.
        if (enemigos != null)
        {
            foreach (var enemigo in enemigos)
            {
                enemigo.MoverEnemigo();
            };
        }
    }

}

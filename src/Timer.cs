/*
 * Counts down the level clock and displays it. GameManager calls ActualizarTimer each physics step
 * after the start, and WinOrLose reads the remaining time as the score.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI texto;
    float _timer;
    AudioManager audioManager;
    [SerializeField] private float tiempolimite = 10;
    public float tlimite { get => tiempolimite; }

    public TextMeshProUGUI _texto { get => texto;}
    public float timer
    {
        get
        {
            return _timer;
        }
        private set
        {
            _timer = value;
        }
    }
 
    void Start()
    {
        audioManager = GetComponent<AudioManager>();
        _timer = tiempolimite;
        // F gives two decimals, so 10 shows as 10.00.
        texto.text = tiempolimite.ToString("F");
    }

    public void ActualizarTimer() //Bucle en Game Manager
    {
        // Stops counting while paused at time scale 0. The last step can take the value slightly
        // below 0, which GameManager treats as time up.
        if (_timer > 0 && Time.timeScale != 0)
        {
            _timer -= Time.deltaTime;
            texto.text = _timer.ToString("00.00");
        }
        // A 0.1 s window around 4 s; every call that lands in it turns the text red and restarts
        // the warning clip.
        if (_timer < 4.05f && _timer > 3.95f)
        {
            texto.color = Color.red;
            audioManager.PlayRelojAcabando();
        }
    }
}

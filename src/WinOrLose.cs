/*
 * Ends a level. YouWin and YouLose show their menus and freeze time, and Pause does the same with
 * the pause menu and music. A win also unlocks the next level, reports the remaining time to a
 * leaderboard and keeps the best time for the level. loseOWin tells Player to ignore leaving the
 * view while any of these screens is up.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class WinOrLose : MonoBehaviour
{
    [SerializeField] private string RankingID;
    [SerializeField] private GameObject[] menuGameOver;
    [SerializeField] private GameObject[] menuWinLvl, menuPause;
    [SerializeField] private TextMeshProUGUI[] textBestScore;
    [SerializeField] private TextMeshProUGUI textLvlScore;
    [Header("Niveles")]
    [SerializeField] private int nivelADesbloquear;
    AudioManager audioManager;
    Timer cronometro;
    protected string puntagheLvl;
    private bool _loseOWin;

    public bool loseOWin { get => _loseOWin; }

    void Start()
    {
        cronometro = GetComponent<Timer>();
        audioManager = GetComponent<AudioManager>();
        // Key for this level's best time, numbered one below the level it unlocks:
        // nivelADesbloquear 5 gives puntaghe4.
        puntagheLvl = "puntaghe" + (nivelADesbloquear - 1).ToString();
    }

    public void YouWin()
    {
        _loseOWin = true;

        foreach (var win in menuWinLvl)
        {
            win.gameObject.SetActive(true);
            Time.timeScale = 0;
        }

        // Only raises the saved level, and only below 37, so replaying an earlier level never
        // lowers it.
        if (PlayerPrefs.GetInt("maxLvlAO", 1) < nivelADesbloquear && nivelADesbloquear < 37)
        {
            PlayerPrefs.SetInt("maxLvlAO", nivelADesbloquear);
        }

        // The score is the time left, so a faster finish scores higher.
        float puntaje = cronometro.timer;

        textLvlScore.text = "LVL TIME: " + puntaje.ToString("00.00");
        cronometro._texto.text = puntaje.ToString("00.00");

        // Sent in milliseconds, so 7.25 s left reports 7250. The result is ignored.
        Social.ReportScore((long)(puntaje * 1000), RankingID, (bool success) =>
        {
            return;
        });

        // Stored only when it beats the saved best; with no best saved, any positive time is kept.
        if (puntaje > PlayerPrefs.GetFloat(puntagheLvl, 0))
        {
            PlayerPrefs.SetFloat(puntagheLvl, puntaje);
        }
        MejorResultado();
    }
    public void YouLose()
    {
        _loseOWin = true;
        foreach (var lose in menuGameOver)
        {
            lose.gameObject.SetActive(true);
        }
        
        MejorResultado();
        Time.timeScale = 0;
    }
    void MejorResultado()
    {
        foreach (var textBest in textBestScore)
        {
            textBest.text = "BEST TIME: " + PlayerPrefs.GetFloat(puntagheLvl, 0).ToString("00.00");
        }
    }

    public void Pause()
    {
        // Marking the level as ended stops Player from dying by leaving the view while paused.
        _loseOWin = true;
        audioManager._musica.Pause();
        foreach (var pause in menuPause)
        {
            pause.gameObject.SetActive(true);
        }
        MejorResultado();
        Time.timeScale = 0;
    }
    public void VolverPause()
    {
        _loseOWin = false;
        // Resumes the music that Pause paused.
        audioManager._musica.Play();
        foreach (var pause in menuPause)
        {
            pause.gameObject.SetActive(false);
        }
        Time.timeScale = 1;
    }
}

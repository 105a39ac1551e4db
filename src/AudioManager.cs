/*
 * Plays the game's music and sound effects from two AudioSources: one source on this GameObject
 * shared by every one-shot effect, and a separate music source. Volumes come from the saved
 * settings that BotonesMenuAjustes writes. Inicio, GameManager, Player and ProyectilPared call the
 * Play methods during a level.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioClip relojAcabando;
    [SerializeField] private AudioClip inicioLvl;
    [SerializeField] private AudioClip muerte;
    [SerializeField] private AudioClip winLvl;
    [SerializeField] private AudioClip loseLvl;

    [SerializeField] private AudioClip[] musicaClips;
    [SerializeField] private AudioSource musicaAudioSource;
    private AudioSource sonidos;

    public AudioSource _sonidos { get => sonidos; }
    public AudioSource _musica { get => musicaAudioSource; }

    void Start()
    {
        sonidos = GetComponent<AudioSource>();
        // Saved level 0 to 3 times 0.33: 3 gives 0.99 and 0 mutes.
        sonidos.volume = PlayerPrefs.GetInt("Sonidos", 3)*0.33f;
        // Music is a two-state switch: a stored 0 means full volume, and any other value mutes.
        musicaAudioSource.volume = (PlayerPrefs.GetInt("Musica", 0) == 0 ? 1 : 0); //Estado de musica

    }
    public void PlayMusica()
    {
        // The int overload's maximum is exclusive, so every clip index can be picked.
        int musicaRand = Random.Range(0, musicaClips.Length);
        Debug.Log(musicaRand.ToString());
        musicaAudioSource.clip = musicaClips[musicaRand];
        musicaAudioSource.Play();
    }
    public void PlaySonidoMuerte()
    {
        
        // All effects share this one source, so starting a clip cuts off whichever effect was
        // playing.
        sonidos.clip = muerte;
        sonidos.Play();
    }
    public void PlaySonidoWin()
    {
        musicaAudioSource.Stop();
        sonidos.clip = winLvl;
        sonidos.Play();
    }
    public void PlaySonidoGameOver()
    {
        musicaAudioSource.Stop();
        sonidos.clip = loseLvl;
        sonidos.Play();
    }
    public void PlaySonidoInicio()
    {
        sonidos.clip = inicioLvl;
        sonidos.Play();
    }
    public void PlayRelojAcabando()
    {
        sonidos.clip = relojAcabando;
        sonidos.Play();
    }
}

// One test a job of the game, through the scenes as the example builds them, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh instance, so the constructor below runs before every test. Tests share
/// static state (PlayerPrefs, the active scene, Console.Out and Time.timeScale), which is why the
/// assembly attribute above turns off parallel runs.
/// </summary>
public class JuegoTests
{
    /// <summary>
    /// A static constructor runs once for the type, before the first instance is built, so
    /// registration is done before any test loads a scene.
    /// </summary>
    static JuegoTests() => Escenas.Registrar();

    public JuegoTests()
    {
        // Preferences are cleared before the menu loads, so the menu starts from defaults. Tests
        // that need saved values set them after this and then load a scene themselves.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("MenuPrincipal");
    }

    /// <summary>
    /// Each command is a word plus space-separated arguments, such as "click Play", "wait 0.2" or
    /// "joystick 1 0.5". They run in the order given.
    /// </summary>
    static void Ejecutar(params string[] comandos)
    {
        foreach (string comando in comandos)
            Escenas.Comando(comando);
    }

    /// <summary>
    /// Captures whatever the commands print to the console, then puts the previous writer back.
    /// Tests use it to check calls that are only visible as console output, such as leaderboard and
    /// URL calls.
    /// </summary>
    static string Salida(params string[] comandos)
    {
        StringWriter salida = new StringWriter();
        TextWriter antes = Console.Out;
        Console.SetOut(salida);
        Ejecutar(comandos);
        Console.SetOut(antes);
        return salida.ToString();
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, so Existe and O find hidden menus too.
    /// Existe turns false only once no object has that name. O throws if nothing matches, and with
    /// duplicate names it returns whichever copy comes first.
    /// </summary>
    static bool Existe(string nombre) => Resources.FindObjectsOfTypeAll<GameObject>().Any(o => o.name == nombre);
    static GameObject O(string nombre) => Resources.FindObjectsOfTypeAll<GameObject>().First(o => o.name == nombre);
    static T C<T>(string nombre) => O(nombre).GetComponent<T>();
    /// <summary>
    /// activeInHierarchy is false when the object or any parent is inactive, so this is what the
    /// player would actually see.
    /// </summary>
    static bool Visible(string nombre) => O(nombre).activeInHierarchy;
    static Vector3 Jugador => O("Player").transform.position;
    static string Reloj => C<TextMeshProUGUI>("Reloj").text;
    /// <summary>
    /// The GameManager's AudioSource plays the effects. Tests read its clip name to see which sound
    /// played last.
    /// </summary>
    static AudioSource Sonidos => C<AudioSource>("GameManager");

    static void Jugar(int nivel)
    {
        SceneManager.LoadScene("Nivel" + nivel);
        // 3.6 s is just past the intro, which the intro test brackets between 3.48 s (still shown)
        // and 3.52 s (gone). Play has therefore started when this returns.
        Ejecutar("wait 3.6");
    }

    /// <summary>
    /// Up for 0.2 s reaches the goal. In level 1 the win lands at 29.78 on a clock that starts at
    /// 29.90, 0.12 s into the push.
    /// </summary>
    static void Ganar() => Ejecutar("joystick 0 1", "wait 0.2", "joystick 0 0");

    // Holds the joystick until the player dies, then lets go; gives where it died.
    static Vector3 Morir(string joystick)
    {
        // A death is detected by the death particles moving to where the player died. A death at
        // exactly the previous spot would not be noticed.
        Transform particulas = O("ParticulasMuerte").transform;
        Vector3 antes = particulas.position;
        Ejecutar("joystick " + joystick);
        // Polls every 0.02 s for at most 100 steps, about 2 s. If no death happens in that time,
        // the start position is returned unchanged.
        for (int i = 0; i < 100 && particulas.position == antes; i++)
            Ejecutar("wait 0.02");
        Ejecutar("joystick 0 0");
        return particulas.position;
    }

    [Fact]
    public void LevelSelectLocksLevelsAboveTheUnlockedOneAndLoadsAnOpenOne()
    {
        // Fresh preferences leave only level 1 open. Clicking the locked Nivel2 button does
        // nothing, so the menu scene stays active.
        Ejecutar("click Play", "click Nivel2");
        Assert.False(C<Button>("Nivel2").interactable);
        Assert.Equal("MenuPrincipal", SceneManager.GetActiveScene().name);
        Ejecutar("click Nivel1");
        Assert.Equal("Nivel1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayOpensAndClosesTheLevelMenu()
    {
        Ejecutar("click Play");
        Assert.True(Visible("MenuLvls"));
        // A second click on Play closes the level menu again.
        Ejecutar("click Play");
        Assert.False(Visible("MenuLvls"));
    }

    [Fact]
    public void LevelPanelsPageForwardAndBack()
    {
        Ejecutar("click Play");
        // Back is hidden on the first panel and Next on the third, so there are three pages.
        Assert.False(Visible("Back"));
        Ejecutar("click Next", "click Next");
        Assert.True(Visible("Panel3") && Visible("Back"));
        Assert.False(Visible("Next"));
        Ejecutar("click Back", "click Back");
        Assert.False(Visible("Panel2") || Visible("Back"));
        Assert.True(Visible("Next"));
    }

    [Fact]
    public void DonateOpensAndClosesAndShowsTheAdEachTime()
    {
        Ejecutar("click Donate");
        Assert.True(Visible("CanvasDonate") && Visible("PantallaAnuncio"));
        Ejecutar("click NextAnuncio");
        Assert.False(Visible("PantallaAnuncio"));
        // The second click closes the donate canvas but shows the ad screen again, so the ad
        // appears on opening and on closing.
        Ejecutar("click Donate");
        Assert.False(Visible("CanvasDonate"));
        Assert.True(Visible("PantallaAnuncio"));
    }

    [Fact]
    public void LeaderboardSignsInWhenSignedOutAndShowsWhenSignedIn()
    {
        // Signed in at the start. After signing out, a Ranking click signs in again without
        // showing leaderboards; only the next click shows them.
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        PlayGamesPlatform.Instance.SignOut();
        Assert.DoesNotContain("Leaderboards", Salida("click Ranking"));
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Contains("Leaderboards", Salida("click Ranking"));
    }

    [Fact]
    public void StoreLinkOpensTheStorePage()
    {
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.studio", Salida("click Store"));
    }

    [Fact]
    public void SettingsCycleWrapAreSavedAndRestoredAtStart()
    {
        // One Musica click and two Sonido clicks. After the scene reloads, Sonido1 at 0.33 is
        // restored from the saved preference rather than reset.
        Ejecutar("click Musica", "click Sonido", "click Sonido");
        Assert.Equal("MusicaOff", C<Image>("Musica").sprite.name);
        Assert.Equal(0, C<AudioSource>("MusicaFondo").volume);
        Assert.Equal(0.33f, C<AudioSource>("Menu").volume);
        SceneManager.LoadScene("MenuPrincipal");
        Assert.Equal("Sonido1", C<Image>("Sonido").sprite.name);
        Assert.Equal(0.33f, C<AudioSource>("Menu").volume);
        Ejecutar("click Medallas");
        Assert.True(C<AudioSource>("Menu").isPlaying);
        Ejecutar("click Musica");
        Assert.Equal("MusicaOn", C<Image>("Musica").sprite.name);
        Assert.Equal(1, C<AudioSource>("MusicaFondo").volume);
    }

    [Fact]
    public void ColourThemeTogglesIsSavedRestoredAndRecolours()
    {
        Ejecutar("click Musica", "click Color");
        Assert.True(Visible("Rojo"));
        Assert.False(Visible("Violeta"));
        Assert.Equal(Color.yellow, C<Button>("Nivel1").colors.normalColor);
        Assert.Equal(Color.white, C<Image>("Back").color);
        // Two buttons are named Musica. Last picks the second one, and it shows the off sprite as
        // well.
        Assert.Equal("MusicaOff", Resources.FindObjectsOfTypeAll<Button>().Last(b => b.name == "Musica").image.sprite.name);
        SceneManager.LoadScene("MenuPrincipal");
        Assert.True(Visible("Rojo"));
        Ejecutar("click Color");
        Assert.True(Visible("Violeta"));
        Assert.Equal(new Color(0, 213f / 255f, 1), C<Button>("Nivel1").colors.normalColor);
        Assert.Equal(Color.blue, C<Image>("Next").color);
        // A second Color click brings back the violet theme and saves 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Color"));
    }

    [Fact]
    public void EveryLabelTakesTheChosenFontHiddenOnesToo()
    {
        // Hidden labels are included because FindObjectsOfTypeAll returns inactive objects;
        // Gracias confirms at least one of them is hidden.
        Assert.All(Resources.FindObjectsOfTypeAll<TextMeshProUGUI>(), t => Assert.Equal("Fuente", t.font.name));
        Assert.False(Visible("Gracias"));
    }

    [Fact]
    public void IntroShowsForThreeAndAHalfSecondsThenPlayStartsAtTheSavedVolumes()
    {
        PlayerPrefs.SetInt("Sonidos", 1);
        PlayerPrefs.SetInt("Musica", 1);
        SceneManager.LoadScene("Nivel1");
        // 3.48 s and then 3.52 s bracket the 3.5 s intro. Music has not started before it ends.
        Ejecutar("wait 3.48");
        Assert.True(Visible("MenuInicio"));
        Assert.False(C<AudioSource>("Musica").isPlaying);
        Ejecutar("wait 0.04");
        Assert.False(Visible("MenuInicio"));
        Assert.StartsWith("Musica", C<AudioSource>("Musica").clip.name);
        Assert.True(C<AudioSource>("Musica").isPlaying);
        // With both preferences at 1, music starts at volume 0 and effects at 0.33, the same pair
        // the menu shows after one Musica and two Sonido clicks.
        Assert.Equal(0, C<AudioSource>("Musica").volume);
        Assert.Equal("InicioNivel", Sonidos.clip.name);
        Assert.Equal(0.33f, Sonidos.volume);
    }

    [Fact]
    public void CountdownTurnsRedRingsAndEndsInGameOver()
    {
        Jugar(1);
        // The clock starts at 29.90 once play begins.
        Assert.Equal("29.90", Reloj);
        // After 25.9 s of play the clock turns red and the warning sound plays, with about 4 s
        // left.
        Ejecutar("wait 25.9");
        Assert.Equal(Color.red, C<TextMeshProUGUI>("Reloj").color);
        Assert.Equal("RelojAcabando", Sonidos.clip.name);
        // 4.1 s more makes 30 s of play. The clock stops at 00.00 rather than going negative, and
        // time scale is set to 0.
        Ejecutar("wait 4.1");
        Assert.True(Visible("MenuGameOver"));
        Assert.Equal("00.00", Reloj);
        Assert.Equal("BEST TIME: 00.00", C<TextMeshProUGUI>("MejorVioleta").text);
        Assert.Equal("Lose", Sonidos.clip.name);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void JoystickMovesThePlayerOnXAndZ()
    {
        Jugar(1);
        Ejecutar("joystick 1 0.5", "wait 0.1", "joystick 0 0", "wait 0.1");
        // The move keeps the stick's ratio: z is half of x, matching the 0.5 against 1.
        Assert.Equal(new Vector3(4.5f, 0, 2.25f), Jugador);
    }

    [Fact]
    public void EnemiesAndLeavingTheViewKillAndRespawn()
    {
        Jugar(1);
        // Each death is located from the particles' landing spot, and each check bounds only one
        // coordinate. After each death the player is back at the origin.
        Assert.InRange(Morir("0 -1").z, -6, -4);
        Assert.Equal(Vector3.zero, Jugador);
        Assert.Equal("Muerte", Sonidos.clip.name);
        Assert.True(C<ParticleSystem>("ParticulasMuerte").isPlaying);
        Assert.Equal(-10, Morir("-1 -0.7").x, 0);
        Assert.True(Morir("1 -1").z < -10);
        Assert.Equal(Vector3.zero, Jugador);
        Assert.True(Morir("1 1").x > 4);
        Assert.Equal("00.00", Reloj);
        Assert.Equal(Vector3.zero, Jugador);
    }

    [Fact]
    public void WinShowsTheMenuStopsTimeUnlocksKeepsTheBestTimeAndReportsTheScore()
    {
        Jugar(1);
        Ganar();
        Assert.True(Visible("MenuWin"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Win", Sonidos.clip.name);
        // Winning level 1 opens level 2.
        Assert.Equal(2, PlayerPrefs.GetInt("maxLvlAO"));
        float mejor = PlayerPrefs.GetFloat("puntaghe1");
        // The best time is the time left on the clock, saved under a per-level key.
        Assert.Equal("29.78", mejor.ToString("00.00"));
        Assert.Equal("LVL TIME: 29.78", C<TextMeshProUGUI>("TiempoNivel").text);
        Assert.Equal("29.78", Reloj);
        Assert.Equal("BEST TIME: 29.78", C<TextMeshProUGUI>("MejorVioleta").text);
        Ejecutar("click Menu");
        // The score is reported in thousandths, truncated by the cast: 29.78 gives 29780 if the
        // float sits at or just above it.
        Assert.Contains($"ranking_nivel1: {(long)(mejor * 1000)}", Salida("click Ranking"));
        Assert.True(C<Button>("Nivel2").interactable);
    }

    [Fact]
    public void PauseStopsTimeAndMusicAndResumeUndoesIt()
    {
        // A preset best time is shown as is in the pause menu.
        PlayerPrefs.SetFloat("puntaghe1", 12.5f);
        Jugar(1);
        // While paused, the stick moves nothing and the clock stays at 29.90 for the whole second.
        Ejecutar("click Pausa", "joystick 1 0", "wait 1");
        Assert.True(Visible("MenuPausa"));
        Assert.Equal("29.90", Reloj);
        Assert.Equal(Vector3.zero, Jugador);
        Assert.False(C<AudioSource>("Musica").isPlaying);
        Assert.Equal("BEST TIME: 12.50", C<TextMeshProUGUI>("MejorVioleta").text);
        Ejecutar("joystick 0 0", "click Reanudar", "wait 1");
        Assert.False(Visible("MenuPausa"));
        Assert.True(C<AudioSource>("Musica").isPlaying);
        // After resuming, one second takes the clock from 29.90 to 28.90.
        Assert.Equal("28.90", Reloj);
    }

    [Fact]
    public void EndOfLevelButtonsLoadNextLevelReplayAndMenu()
    {
        Jugar(1);
        Ganar();
        Ejecutar("click Siguiente");
        Assert.Equal("Nivel2", SceneManager.GetActiveScene().name);
        Ejecutar("wait 3.6");
        Ganar();
        // Reintentar reloads the same level and shows the intro again.
        Ejecutar("click Reintentar");
        Assert.Equal("Nivel2", SceneManager.GetActiveScene().name);
        Assert.True(Visible("MenuInicio"));
        Ejecutar("wait 3.6");
        Ganar();
        Ejecutar("click Menu");
        Assert.Equal("MenuPrincipal", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TeleporterMovesThePlayerToItsDestination()
    {
        Jugar(1);
        // 0.08 s to the left reaches the teleporter. The player ends exactly at Destino, with no
        // offset.
        Ejecutar("joystick -1 0", "wait 0.08", "joystick 0 0");
        Assert.Equal(O("Destino").transform.position, Jugador);
    }

    [Fact]
    public void NextScreenMirrorsThePlayerNearTheEdgeShowsItAndMovesTheRespawn()
    {
        Jugar(1);
        Ejecutar("joystick 1 0");
        // Holds right until the first screen hides.
        while (Visible("Pantalla1"))
            Ejecutar("wait 0.02");
        Ejecutar("joystick 0 0");
        Assert.True(Visible("Pantalla2"));
        Vector3 entrada = Jugador;
        // On entering the second screen the player appears near the opposite edge, between x -13.9
        // and -12.9.
        Assert.InRange(entrada.x, -13.9f, -12.9f);
        Morir("-1 0");
        // After dying, the player respawns at the entry point, not the origin.
        Assert.Equal(entrada, Jugador);
        O("Player").transform.position = new Vector3(5, 0, 0);
        // Called directly with the player at x 5: x is kept and the second screen is hidden.
        C<Player>("Player").MoverEscena();
        Assert.Equal(5, Jugador.x);
        Assert.False(Visible("Pantalla2"));
    }

    [Fact]
    public void LevelShowsTheSavedThemeEverywhere()
    {
        Ejecutar("click Color", "click Play", "click Nivel1");
        // activeSelf is used for the menus because their parents are inactive until shown. The
        // theme chosen in the menu also sets the wall material.
        Assert.True(O("MenuWinRojo").activeSelf && Visible("ParticulasRojo"));
        Assert.False(O("MenuPausaVioleta").activeSelf || Visible("ParticulasVioleta"));
        Assert.True(Resources.FindObjectsOfTypeAll<Button>().Where(b => b.name == "Pausa").Last().isActiveAndEnabled);
        Assert.Equal("ParedRojo", C<MeshRenderer>("Pared2").sharedMaterial.name);
    }

    [Fact]
    public void EnemiesMove()
    {
        // No wait for the intro here, so these checks show enemies already moving while it runs.
        SceneManager.LoadScene("Nivel1");
        Ejecutar("wait 1");
        Assert.NotEqual(new Vector3(-1, 0, -6), O("Enemigo").transform.position);
        Assert.InRange(O("Enemigo").transform.position.x, -1, 1);
        Assert.InRange(O("Gigante").transform.position.x, 8, 8.5f);
        Assert.NotEqual(Quaternion.identity, O("Rotador").transform.rotation);
        Ejecutar("wait 4");
        // By 5 s Rosa moves at a steady speed of about 30, and Gigante has reached (6, 0, 6).
        Assert.InRange(C<Rigidbody>("Rosa").velocity.magnitude, 29.9f, 30.1f);
        Assert.Equal(new Vector3(6, 0, 6), O("Gigante").transform.position);
    }

    [Fact]
    public void CannonFiresTowardItsWallAndTheShotIsRemovedOnHit()
    {
        SceneManager.LoadScene("Nivel1");
        Ejecutar("wait 0.26");
        // By 0.26 s exactly one shot is active, at x 6.
        BalaCañon bala = Resources.FindObjectsOfTypeAll<BalaCañon>().Single(b => b.gameObject.activeInHierarchy);
        Assert.Equal(6, bala.transform.position.x);
        Assert.InRange(bala.transform.position.z, -8, -4);
        Ejecutar("wait 0.2");
        // Within 0.2 s more it hits and is gone. Another shot is active by about 4.26 s.
        Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<BalaCañon>(), b => b.gameObject.activeInHierarchy);
        Ejecutar("wait 3.8");
        Assert.Single(Resources.FindObjectsOfTypeAll<BalaCañon>(), b => b.gameObject.activeInHierarchy);
    }

    [Fact]
    public void WallShotKillsTheDestructibleEnemyAndGoesBackWhileTheEverlastingOneIsRemoved()
    {
        SceneManager.LoadScene("Nivel1");
        Ejecutar("wait 3");
        // After 3 s no ProyectilEterno exists.
        Assert.False(Existe("ProyectilEterno"));
        while (Existe("EnemigoDestruible"))
            Ejecutar("wait 0.02");
        // The shot that killed the destructible enemy sits back at its start position.
        Assert.Equal(new Vector3(-10, 0, 8), O("ProyectilPared").transform.position);
        Assert.True(C<ParticleSystem>("ParticulasEnemigo").isPlaying);
        Assert.Equal("Muerte", Sonidos.clip.name);
        Ejecutar("wait 6.5");
        Assert.True(O("ProyectilPared").transform.position.z > 0);
        // Rotador is moved to (-10, 0, 4), and the shot then gets past z 6.
        O("Rotador").transform.position = new Vector3(-10, 0, 4);
        Ejecutar("wait 3");
        Assert.True(O("ProyectilPared").transform.position.z > 6);
    }

    [Fact]
    public void UnlockingNeverLowersProgressAndStopsAtLevel36()
    {
        // The preset 5 stays after winning level 1, which would open only 2. Winning level 36 does
        // not raise it past 5 either.
        PlayerPrefs.SetInt("maxLvlAO", 5);
        Jugar(1);
        Ganar();
        Jugar(36);
        Ganar();
        Assert.Equal(5, PlayerPrefs.GetInt("maxLvlAO"));
    }

    [Fact]
    public void BestTimeIsKeptOnlyWhenHigher()
    {
        // 29.9 beats the usual 29.78. A higher time left is better, so the stored value and the
        // label keep 29.90.
        PlayerPrefs.SetFloat("puntaghe1", 29.9f);
        Jugar(1);
        Ganar();
        Assert.Equal(29.9f, PlayerPrefs.GetFloat("puntaghe1"));
        Assert.Equal("BEST TIME: 29.90", C<TextMeshProUGUI>("MejorVioleta").text);
    }

    [Fact]
    public void NoDeathAtTheSpawnPointAfterAWinOrWhilePaused()
    {
        Jugar(1);
        // Rotador is placed just off the spawn point right after play starts, and no death
        // follows.
        O("Rotador").transform.position = new Vector3(0, 0, 0.5f);
        Ejecutar("wait 0.1");
        Assert.False(C<ParticleSystem>("ParticulasMuerte").isPlaying);
        Ejecutar("click Pausa");
        // The player is moved far off while paused, and there is still no death.
        O("Player").transform.position = new Vector3(30, 0, 0);
        Ejecutar("wait 0.1");
        Assert.False(C<ParticleSystem>("ParticulasMuerte").isPlaying);
        O("Player").transform.position = Vector3.zero;
        Ejecutar("wait 0.1", "click Reanudar");
        Ganar();
        // The same move after a win, with time stopped, also kills no one.
        O("Player").transform.position = new Vector3(30, 0, 0);
        Ejecutar("wait 0.1");
        Assert.False(C<ParticleSystem>("ParticulasMuerte").isPlaying);
    }

    [Fact]
    public void WallShotStillAtItsStartDoesNotKill()
    {
        SceneManager.LoadScene("Nivel1");
        // Gravity is turned off so the shot stays at its start next to the enemy. The enemy must
        // survive.
        C<Rigidbody>("ProyectilPared").useGravity = false;
        O("EnemigoDestruible").transform.position = new Vector3(-10, 0, 8.5f);
        Ejecutar("wait 0.1");
        Assert.True(Existe("EnemigoDestruible"));
    }
}

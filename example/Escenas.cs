// The host's part: builds the menu and level scenes in code from the game's classes, as the editor
// would, and turns typed commands into taps, joystick moves and time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Escenas
{
    /// <summary>
    /// Order matters: the object built for temas[0] starts active and the others inactive, and
    /// tema[0] and tema[1] go to ColorManager as violeta and rojo.
    /// </summary>
    static readonly string[] temas = { "Violeta", "Rojo" };

    public static void Main()
    {
        Engine.UsePrefsFile("playerprefs.json");
        // Must precede LoadScene: Engine.Load builds only registered names and otherwise just
        // prints that the scene couldn't be loaded.
        Registrar();
        SceneManager.LoadScene("MenuPrincipal");
        string linea;
        while ((linea = Console.ReadLine()) != null)
            Comando(linea);
    }

    public static void Registrar()
    {
        Engine.Register("MenuPrincipal", Menu);
        for (int n = 1; n <= 36; n++)
        {
            // A copy per iteration; capturing n itself would leave all 36 builders seeing the
            // loop's final value, 37.
            int nivel = n;
            Engine.Register("Nivel" + n, () => Nivel(nivel));
        }
    }

    // click NAME, joystick H V, wait SECONDS, show
    public static void Comando(string linea)
    {
        // Repeated spaces are dropped and a blank line gives an empty array, whose FirstOrDefault
        // null hits case null; a command lacking its arguments, such as a bare click, throws
        // IndexOutOfRangeException.
        string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // FindObjectOfType returns only active objects, so in the menu scene this is null and a
        // joystick command falls through to default, printing ? and the line.
        Joystick joystick = Object.FindObjectOfType<Joystick>();
        switch (partes.FirstOrDefault())
        {
            case "click":
                // Inactive buttons are found too; ordering by !isActiveAndEnabled puts active ones
                // first (false sorts before true) and OrderBy keeps creation order among equals,
                // so of the two Pausa buttons the shown theme's is pressed. No match skips the
                // call.
                Resources.FindObjectsOfTypeAll<Button>().Where(b => b.name == partes[1])
                    .OrderBy(b => !b.isActiveAndEnabled).FirstOrDefault()?.OnPointerClick(null);
                break;
            case "joystick" when joystick != null:
                joystick.Horizontal = Numero(partes[1]);
                joystick.Vertical = Numero(partes[2]);
                break;
            case "wait":
                // Engine.Run rounds seconds/0.02 to whole steps: wait 1.5 runs 75 steps, while
                // wait 0.01 gives 0.5, which MathF.Round takes to the even 0, so nothing runs.
                Engine.Run(Numero(partes[1]));
                break;
            case "show":
                Mostrar();
                break;
            case null:
                break;
            default:
                Console.WriteLine("? " + linea);
                break;
        }
    }

    static float Numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);

    static void Mostrar()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        // Inactive objects are found too; only those active through their whole parent chain
        // print, so children of a hidden menu are left out.
        foreach (GameObject o in Resources.FindObjectsOfTypeAll<GameObject>().Where(o => o.activeInHierarchy))
        {
            string linea = o.name;
            foreach (Component c in o.GetComponents<Component>())
                linea += c switch
                {
                    TextMeshProUGUI t => $" text \"{t.text}\" {t.color} font {t.font?.name}",
                    Button b => $" button {(b.interactable ? "open" : "locked")} normal {b.colors.normalColor} disabled {b.colors.disabledColor}",
                    Image i => $" image {i.sprite?.name} {i.color}",
                    Rigidbody or Enemigo or EnemigoGigante or BalaCañon => " at " + o.transform.position,
                    EnemigoRotacion => " rotation " + o.transform.rotation,
                    ParticleSystem p when p.isPlaying => " particles at " + o.transform.position,
                    MeshRenderer r when r.sharedMaterial != null => " material " + r.sharedMaterial.name,
                    AudioSource a => $" audio {(a.isPlaying ? "plays" : "stopped")} {a.clip?.name} volume {a.volume:F2}",
                    _ => ""
                };
            Console.WriteLine(linea);
        }
    }

    // Sets serialized and public fields, as the editor does.
    static void Fijar(object componente, params (string campo, object valor)[] campos)
    {
        // Each name is looked up on the component's runtime type; a private field declared in a
        // base class isn't found, so GetField returns null and SetValue throws
        // NullReferenceException, and a value of the wrong type throws ArgumentException.
        // Engine.Load runs Awake only after the builder returns, so these values are in place for
        // Awake and Start.
        foreach (var (campo, valor) in campos)
            componente.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(componente, valor);
    }

    static GameObject Objeto(string nombre, Transform padre = null, float x = 0, float z = 0, bool activo = true)
    {
        GameObject o = new GameObject(nombre);
        o.transform.SetParent(padre);
        o.transform.position = new Vector3(x, 0, z);
        o.SetActive(activo);
        return o;
    }

    /// <summary>
    /// An in-memory asset with only a name, which is what Mostrar prints for its sprite, clip, font
    /// or material.
    /// </summary>
    static T Recurso<T>(string nombre) where T : Object, new() => new T { name = nombre };

    static Button Boton(string nombre, Transform padre, UnityAction accion, bool activo = true)
    {
        GameObject o = Objeto(nombre, padre, activo: activo);
        o.AddComponent<Image>();
        Button boton = o.AddComponent<Button>();
        boton.onClick.AddListener(accion);
        return boton;
    }

    static TextMeshProUGUI Texto(string nombre, Transform padre, string texto = "")
    {
        TextMeshProUGUI t = Objeto(nombre, padre).AddComponent<TextMeshProUGUI>();
        t.text = texto;
        return t;
    }

    // A sphere collider with a tag; a trigger when asked.
    static GameObject Cuerpo(string nombre, Transform padre, float x, float z, string tag = "Untagged", float radio = 0.5f, bool trigger = false)
    {
        // Engine.Contacts counts spheres as touching when their centres are closer than the sum of
        // radii: the Player (0.5) reaches the Win trigger (1) at (0, 6) once within 1.5, past z
        // 4.5 on the same x.
        GameObject o = Objeto(nombre, padre, x, z);
        o.tag = tag;
        SphereCollider col = o.AddComponent<SphereCollider>();
        col.radius = radio;
        col.isTrigger = trigger;
        return o;
    }

    static GameObject Movil(GameObject o, bool gravedad)
    {
        // Each step the Engine adds Physics.gravity to the velocity when useGravity is set, then
        // moves the body by it; the MeshRenderer lets the view check send OnBecameInvisible on
        // leaving the camera.
        o.AddComponent<Rigidbody>().useGravity = gravedad;
        o.AddComponent<MeshRenderer>();
        return o;
    }

    static ParticleSystem Particulas(string nombre, Transform padre = null, bool activo = true) =>
        Objeto(nombre, padre, activo: activo).AddComponent<ParticleSystem>();

    static void Menu()
    {
        GameObject menu = Objeto("Menu");
        AudioSource clic = menu.AddComponent<AudioSource>();
        clic.clip = Recurso<AudioClip>("Clic");
        BotonesMenu botones = menu.AddComponent<BotonesMenu>();
        ColorManager colores = menu.AddComponent<ColorManager>();
        menu.AddComponent<GPG_Iplementacion>();
        Fijar(menu.AddComponent<ChangeFont>(), ("fuenteACambiar", Recurso<TMP_FontAsset>("Fuente")));
        // This source and clic are handed to both themes' settings as ASmusica and ASsonidos, so
        // the two themes drive the same two sources.
        AudioSource musica = Objeto("MusicaFondo").AddComponent<AudioSource>();
        musica.clip = Recurso<AudioClip>("MusicaMenu");
        musica.Play();
        Texto("Titulo", null, "LEVELS");

        GameObject lvls = Objeto("MenuLvls", activo: false);
        Button[] niveles = new Button[36];
        GameObject[] paneles = new GameObject[3];
        for (int p = 0; p < paneles.Length; p++)
        {
            // Only Panel1 starts active; panel p holds levels p*12+1 to p*12+12, so Panel2 has 13
            // to 24, and niveles[n - 1] puts level 1 at index 0.
            paneles[p] = Objeto("Panel" + (p + 1), lvls.transform, activo: p == 0);
            for (int n = p * 12 + 1; n <= p * 12 + 12; n++)
            {
                int nivel = n;
                niveles[n - 1] = Boton("Nivel" + n, paneles[p].transform, () => botones.BtnCargarNivel(nivel));
            }
        }
        Button[] pasar = { Boton("Back", lvls.transform, botones.BtnRetrocederNivel, false), Boton("Next", lvls.transform, botones.BtnPasarNivel) };
        Boton("Play", null, botones.BtnPlayReturn);

        GameObject donate = Objeto("CanvasDonate", activo: false);
        Texto("Gracias", donate.transform, "THANK YOU");
        GameObject anuncio = Objeto("PantallaAnuncio", activo: false);
        Boton("NextAnuncio", anuncio.transform, botones.BtnNetxDonate);
        Boton("Donate", null, botones.BtnDonate);
        Boton("Ranking", null, botones.MostrarRanking);
        Boton("Store", null, botones.BtnPelviTo);
        Boton("Color", null, colores.CambiarColor);
        Fijar(botones, ("pasarNivel", pasar), ("paneles", paneles), ("pantallaAnuncio", anuncio), ("niveles", niveles),
            ("MenuLvls", lvls.AddComponent<Canvas>()), ("canvasDonate", donate.AddComponent<Canvas>()));

        // Each theme has its own settings menu.
        GameObject[] tema = temas.Select((t, i) => Objeto(t, activo: i == 0)).ToArray();
        BotonesMenuAjustes[] ajustes = tema.Select(t => t.AddComponent<BotonesMenuAjustes>()).ToArray();
        foreach (BotonesMenuAjustes a in ajustes)
        {
            Fijar(a, ("btnMusica", Boton("Musica", a.transform, a.BtnCambiarMusica)), ("btnSonidos", Boton("Sonido", a.transform, a.BtnCambiarSonido)),
                ("musica", new[] { Recurso<Sprite>("MusicaOn"), Recurso<Sprite>("MusicaOff") }),
                ("sonidos", Enumerable.Range(0, 4).Select(i => Recurso<Sprite>("Sonido" + i)).ToArray()),
                ("ASmusica", musica), ("ASsonidos", clic));
            Boton("Medallas", a.transform, a.BtnMedallas);
        }
        Fijar(colores, ("violeta", new[] { tema[0] }), ("rojo", new[] { tema[1] }), ("menuAjustes", ajustes));
    }

    // View: x from -16 to 16, z from -10 to 10; the player starts at the centre.
    static void Nivel(int n)
    {
        // Physics.gravity is static and outlives scene loads. Along -z it pulls bodies down the
        // screen at 1 unit/s²: from rest, 50 steps (1 s) move a body 0.0004 × (1 + 2 + … + 50) =
        // 0.51 units.
        Physics.gravity = new Vector3(0, 0, -1);
        GameObject gm = Objeto("GameManager");
        GameManager manager = gm.AddComponent<GameManager>();
        Timer timer = gm.AddComponent<Timer>();
        WinOrLose winOrLose = gm.AddComponent<WinOrLose>();
        AudioManager audio = gm.AddComponent<AudioManager>();
        Inicio inicio = gm.AddComponent<Inicio>();
        ColorControllerGP colores = gm.AddComponent<ColorControllerGP>();
        BotonesGP botones = gm.AddComponent<BotonesGP>();
        gm.AddComponent<AudioSource>();
        AudioSource musica = Objeto("Musica").AddComponent<AudioSource>();

        GameObject intro = Objeto("MenuInicio");
        Texto("TituloNivel", intro.transform, "LEVEL " + n);
        TextMeshProUGUI reloj = Texto("Reloj", null);

        // The end and pause menus each hold a violet and a red version with its best-time text.
        List<TextMeshProUGUI> mejores = new List<TextMeshProUGUI>();
        // Each version adds its best-time text to mejores, so the list ends as game-over Violeta,
        // Rojo, win Violeta, Rojo, pause Violeta, Rojo, the order textBestScore receives;
        // versiones keeps the same menu order.
        GameObject[] Versiones(GameObject menu) => temas.Select(t =>
        {
            GameObject version = Objeto(menu.name + t, menu.transform, activo: t == temas[0]);
            mejores.Add(Texto("Mejor" + t, version.transform));
            return version;
        }).ToArray();
        GameObject gameOver = Objeto("MenuGameOver", activo: false), win = Objeto("MenuWin", activo: false), pausa = Objeto("MenuPausa", activo: false);
        GameObject[][] versiones = { Versiones(gameOver), Versiones(win), Versiones(pausa) };
        // Both end menus get buttons named Menu and Reintentar; click presses the shown one, or,
        // when neither menu is shown, the Game Over one, which OnPointerClick ignores as inactive.
        foreach (GameObject fin in new[] { gameOver, win })
        {
            Boton("Menu", fin.transform, botones.BtnMenu);
            Boton("Reintentar", fin.transform, botones.BtnVolverAJugar);
        }
        Boton("Siguiente", win.transform, botones.BtnSiguienteNivel);
        Boton("Reanudar", pausa.transform, winOrLose.VolverPause);
        GameObject[] btnsPausa = temas.Select(t => Boton("Pausa", null, winOrLose.Pause, t == temas[0]).gameObject).ToArray();
        ParticleSystem[] particulas = temas.Select(t => Particulas("Particulas" + t, null, t == temas[0])).ToArray();

        GameObject camara = Objeto("Camara");
        // Camera.main finds only a camera tagged MainCamera; without one the Engine's view check
        // stops and OnBecameInvisible is never sent.
        camara.tag = "MainCamera";
        camara.transform.position = new Vector3(0, 10, 0);
        Camera vista = camara.AddComponent<Camera>();
        // Half-height 10 and aspect 1.6 give half-width 16: a point at x 16 maps to viewport 16 /
        // (2 × 10 × 1.6) + 0.5 = 1, the right edge.
        vista.orthographicSize = 10;
        vista.aspect = 1.6f;
        Objeto("Joystick").AddComponent<Joystick>();

        // Only Pantalla1 starts active; most of the level is parented to it through e1.
        GameObject[] escenas = { Objeto("Pantalla1"), Objeto("Pantalla2", activo: false) };
        Transform e1 = escenas[0].transform;
        GameObject jugador = Movil(Cuerpo("Player", null, 0, 0, "Player"), false);
        Fijar(jugador.AddComponent<Player>(), ("escenas", escenas), ("partMuerte", Particulas("ParticulasMuerte")));
        jugador.AddComponent<PlayerJoystick>();

        Cuerpo("Win", e1, 0, 6, "Win", 1, true);
        Fijar(Cuerpo("Transportador", e1, -5, 0, "Transportador", 1, true).AddComponent<Teletransportador>(),
            ("_teleFinal", Objeto("Destino", e1, -4, -9).transform));
        Cuerpo("MoverEscena", e1, 15, 0, "MoverEscena", 1, true);

        Enemigo errante = Cuerpo("Enemigo", e1, 0, -6, "Enemigo").AddComponent<Enemigo>();
        Fijar(errante, ("puntosMovimiento", new[] { Objeto("Punto1", e1, -1, -6).transform, Objeto("Punto2", e1, 1, -6).transform }), ("velocidad", 2f));
        Fijar(Cuerpo("Gigante", e1, 9, 9, "EnemigoGigante", 1).AddComponent<EnemigoGigante>(), ("aMover", Objeto("MetaGigante", e1, 6, 6).transform));
        Cuerpo("Rotador", e1, -6, 6, "Enemigo").AddComponent<EnemigoRotacion>();
        Movil(Cuerpo("Rosa", e1, 14, 9, "Enemigo"), true).AddComponent<NuevoEnemigoRosa>();
        Cuerpo("Puerta", e1, 10, -3, "Enemigo").AddComponent<EnemigoPuerta>();

        // Walls take the theme's material.
        Material[] materiales = temas.Select(t => Recurso<Material>("Pared" + t)).ToArray();
        PrefabController Pared(string nombre, Transform padre, float x, float z)
        {
            GameObject pared = Cuerpo(nombre, padre, x, z);
            pared.AddComponent<MeshRenderer>();
            PrefabController prefab = pared.AddComponent<PrefabController>();
            Fijar(prefab, ("materiales", materiales));
            return prefab;
        }
        PrefabController[] paredes = { Pared("Pared", e1, 6, -3), Pared("Pared2", escenas[1].transform, 0, 8) };

        // The template sits under an inactive parent, so it gets no Awake, FixedUpdate or
        // contacts; Instantiate copies keep the Bala's own active flag and become active once
        // placed under an active parent.
        GameObject prefabs = Objeto("Prefabs", activo: false);
        BalaCañon bala = Cuerpo("Bala", prefabs.transform, 0, 0, "Enemigo").AddComponent<BalaCañon>();
        Fijar(Objeto("Cañon", e1, 6, -9).AddComponent<Cañon>(), ("balaPrefab", bala),
            ("puntaCañon", Objeto("PuntaCañon", e1, 6, -8).transform), ("choqueBala", paredes[0].transform));

        // The wall shot falls down the screen onto the destructible enemy.
        Cuerpo("EnemigoDestruible", e1, -10, -7, "EnemigoDestruible");
        // Both start at x -10 with radius 0.5 each, so contact comes after 14 units of fall: from
        // rest under gravity 1 that takes about √(2 × 14) ≈ 5.3 s, unless a script changes the
        // velocity.
        Fijar(Movil(Cuerpo("ProyectilPared", e1, -10, 8), true).AddComponent<ProyectilPared>(), ("muerteEnemigo", Particulas("ParticulasEnemigo")));
        Movil(Cuerpo("ProyectilEterno", e1, 12, -7), true).AddComponent<ProyectilParedEterno>();

        Fijar(manager, ("enemigos", new[] { errante }));
        Fijar(timer, ("texto", reloj), ("tiempolimite", 30f));
        Fijar(winOrLose, ("RankingID", "ranking_nivel" + n), ("menuGameOver", new[] { gameOver }), ("menuWinLvl", new[] { win }),
            ("menuPause", new[] { pausa }), ("textBestScore", mejores.ToArray()), ("textLvlScore", Texto("TiempoNivel", win.transform)),
            ("nivelADesbloquear", n + 1));
        Fijar(audio, ("relojAcabando", Recurso<AudioClip>("RelojAcabando")), ("inicioLvl", Recurso<AudioClip>("InicioNivel")),
            ("muerte", Recurso<AudioClip>("Muerte")), ("winLvl", Recurso<AudioClip>("Win")), ("loseLvl", Recurso<AudioClip>("Lose")),
            ("musicaClips", Enumerable.Range(1, 3).Select(i => Recurso<AudioClip>("Musica" + i)).ToArray()), ("musicaAudioSource", musica));
        Fijar(inicio, ("menusInicio", new[] { intro }));
        Fijar(colores, ("particulas", particulas), ("prefabs", paredes), ("menusGameOver", versiones[0]), ("menusLvlWin", versiones[1]),
            ("menusPause", versiones[2]), ("btnsPause", btnsPausa));
        // For level 36 this names Nivel37, which Registrar never registers, so Engine.Load prints
        // that it couldn't be loaded and the level stays.
        Fijar(botones, ("siguienteNivel", "Nivel" + (n + 1)));
    }
}

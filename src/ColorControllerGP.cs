/*
 * Applies the saved color scheme inside a level. Each paired array holds the default variant at
 * index 0 and the alternate at index 1, and exactly one of each pair is turned on.
 * PrefabController objects then swap their material based on the same saved value.
 */
using UnityEngine;

public class ColorControllerGP : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] particulas;
    [SerializeField] private PrefabController[] prefabs;
    [SerializeField] private GameObject[] menusGameOver, menusLvlWin, menusPause, btnsPause;
    void Start()
    {
        int color;
        color= PlayerPrefs.GetInt("Color", 0);

        // Only 0 picks the default variants; any other saved value picks index 1.
        if (color == 0)
        {
            CambiarColor(false);
        }
        else
        {
            CambiarColor(true);
        }
    }
    private void CambiarColor(bool col)
    {
        btnsPause[1].gameObject.SetActive(col);
        btnsPause[0].gameObject.SetActive(!col);

        menusPause[1].gameObject.SetActive(col);
        menusPause[0].gameObject.SetActive(!col);

        menusLvlWin[1].gameObject.SetActive(col);
        menusLvlWin[0].gameObject.SetActive(!col);

        menusGameOver[1].gameObject.SetActive(col);
        menusGameOver[0].gameObject.SetActive(!col);


        particulas[1].gameObject.SetActive(col);
        particulas[0].gameObject.SetActive(!col);

        if (prefabs.Length != 0)
        {
            foreach (var prefab in prefabs)
            {
                prefab.CambiarMaterial();
            }
        }
    }
}

/*
 * Does nothing when the scene starts, because its Start method has no statements.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalers : MonoBehaviour
{
    private CanvasScaler canvasScaler;
    void Start()
    {

    }

}

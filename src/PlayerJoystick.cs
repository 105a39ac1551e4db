/*
 * Turns on-screen joystick input into horizontal player velocity. Once play has started,
 * GameManager calls the static JoystickMove each physics step.
 */
using UnityEngine;

public class PlayerJoystick : MonoBehaviour
{
    public static float maxspeed=45f;//Velocidad del jugador
    /// <summary>
    /// Static fields mean the game uses only one instance's Joystick and Rigidbody.
    /// </summary>
    protected static Joystick joystick;
    private static Rigidbody rb;
    private Vector3 input;

    void Start()
    {
        joystick = FindObjectOfType<Joystick>();
        rb = GetComponent<Rigidbody>();
    }

    public static void JoystickMove()
    {
        // Full deflection gives 45 units per second, and vertical velocity is forced to 0 each
        // step.
        rb.velocity = new Vector3(joystick.Horizontal * maxspeed, 0f, joystick.Vertical * maxspeed);
    }
}

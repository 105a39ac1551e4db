// Stand-in for the on-screen joystick add-on: its axes (-1 to 1) are set by the host from the
// player's input.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}

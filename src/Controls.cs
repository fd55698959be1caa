/*
 * Maps each player index to the names of its input axes and buttons; entry 0 belongs to the first
 * player and entry 1 to the second, so callers index every array by player number.
 */
using UnityEngine;

public static class Controls
{
    public static readonly string[] CONTROL_HORIZONTAL = new string[] {
        "Horizontal_0", "Horizontal_1"
    };

    public static readonly string[] CONTROL_VERTICAL = new string[] {
        "Vertical_0", "Vertical_1"
    };

    public static readonly string[] CONTROL_INTERACT = new string[] {
        "Interact_0", "Interact_1"
    };

    public static readonly string[] CONTROL_GRAB = new string[] {
        "Grab_0", "Grab_1"
    };

    public static readonly string[] ROTATION_X = new string[] {
        "RotationX_0", "RotationX_1"
    };

    public static readonly string[] ROTATION_Y = new string[] {
        "RotationY_0", "RotationY_1"
    };
}

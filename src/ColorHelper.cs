/*
 * Bar colours for equipment state: opaque green when it is ok, opaque red on error.
 */
using UnityEngine;

internal static class ColorHelper
{
    public static Color EquipmentStateOk = new Color(0f, 1f, 0f, 1f);

    public static Color EquipmentStateError = new Color(1f, 0f, 0f, 1f);
}

/*
 * Loads a sprite from Resources at '<type>/<name>', for example 'Equipment/Drive1'.
 */
using UnityEngine;
using UnityEngine.UI;

internal static class SpriteHelper
{
    public static void LoadPicture(SpriteTypeEnum spriteType, object name, Image image)
    {
        image.sprite = Resources.Load<Sprite>(spriteType + "/" + name);
    }
}

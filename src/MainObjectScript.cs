using UnityEngine;

internal class MainObjectScript : MonoBehaviour
{
    /// <summary>
    /// Edit mode designs ships for the game's data instead of playing.
    /// </summary>
    public static bool IsEditMode;

    [SerializeField] private bool _isEditMode;

    private void Awake()
    {
        IsEditMode = _isEditMode;
    }
}

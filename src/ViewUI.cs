using UnityEngine;

/// <summary>
/// The base of the views: NeedUpdate asks a view to redraw.
/// </summary>
internal class ViewUI : MonoBehaviour
{
    public bool NeedUpdate;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

/*
 * Copies three scene views into static fields in Awake, so other code can reach them without a
 * reference. The fields stay null until this Awake has run.
 */
using UnityEngine;

internal class ViewGlobalController : MonoBehaviour
{
    public static ViewUI SelectItemView;

    public static ViewUI InfoPanelView;

    public static ViewUI InSpaceView;

    [SerializeField] private SelectItemListUI _selectItemView;

    [SerializeField] private InfoPanelUI _infoPanelView;

    [SerializeField] private SelfDestructUIViewLogic _inSpaceView;

    private void Awake()
    {
        SelectItemView = _selectItemView;
        InfoPanelView = _infoPanelView;
        InSpaceView = _inSpaceView;
    }
}

using UnityEngine;

/// <summary>
/// The start of the tabs: each is joined to its title button.
/// </summary>
internal class FastUI : MonoBehaviour
{
    [SerializeField] private EquipmentTab _equipmentTab;

    [SerializeField] private TabTitleButton _equipmentTabTitleButton;

    private void Start()
    {
        _equipmentTab.InitTab(_equipmentTabTitleButton);
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.UI;

internal class InfoPanelUI : ViewUI
{
    [SerializeField] private Text _title;

    [SerializeField] private Text _info;

    [SerializeField] private Button _closeButton;

    /// <summary>
    /// Shows a module of the catalog by name, or a hull by name or hull type.
    /// </summary>
    public void InitInfoPanel(InfoPanelType type, string name)
    {
        var item = type == InfoPanelType.Item
            ? StaticValues.EquipmentStatic.FirstOrDefault(i => i.Name == name)
            : StaticValues.ShipStatic.FirstOrDefault(i => i.Name == name || i.ItemShipValue.ItemShipName == name);
        _title.text = name;
        _info.text = item != null ? TextHelper.GetInfoTextByItem(item) : "Данные не найдены";
    }
}

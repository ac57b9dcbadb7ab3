using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot cell of the fitting tab.
/// </summary>
internal class ItemUI : MonoBehaviour
{
    public Button SlotButton;

    public Image SlotButtonImage;

    public Image BackgroundImage;

    public GameObject SlotLevel;

    public Text SlotLevelText;

    public Image EquipmentLevelImage;

    public Text EquipmentLevelText;

    public void StartInit()
    {
        SlotButton.onClick.RemoveAllListeners();
    }
}

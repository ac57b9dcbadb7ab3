/*
 * Drives the ship-fitting screen, which has two modes: the live ship, and a calculator that edits
 * a private blueprint copy. UpdateTab runs in two passes. The NeedUpdate pass resets the hull type
 * and the reactor texts. The _equipmentNeedUpdate pass redraws slots, stat bars and buttons from
 * the equipment list of the current mode. Slot clicks and the equip button open a selection panel,
 * whose callback EquipItem feeds the choice back through SetCalculatorState. Live changes go to
 * the server as commands, while calculator changes edit _blueprintsShip directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlAdapter;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

/// <summary>
/// Ship fitting tab. Drawing runs on two flags: NeedUpdate triggers a full reset (ship type,
/// selection, reactor texts), and _equipmentNeedUpdate redraws slots, bars and buttons. Both are
/// read only in UpdateTab, which Update calls each frame while either is set.
/// </summary>
internal class EquipmentTab : TabUI
{
    /// <summary>
    /// Hull armor bar; like the other bars, OnEnable disables the component when it is unassigned.
    /// </summary>
    [SerializeField] private ProgressBar PlayerShipArmorProgressBar;

    [SerializeField] private ProgressBar PlayerShipShieldProgressBar;

    [SerializeField] private ProgressBar PlayerShipEnergyProgressBar;

    [SerializeField] private ProgressBar PlayerShipFuelProgressBar;

    /// <summary>
    /// Shows CPU used against CPU available, with the "CPU: " prefix.
    /// </summary>
    [SerializeField] private ProgressBar _playerShipCPUProgressBar;

    /// <summary>
    /// Shows the ship type's power grid against the equipment's minimum need.
    /// </summary>
    [SerializeField] private ProgressBar _playerShipPowerGridProgressBar;

    [SerializeField] private Text _infoText;

    [SerializeField] private Text _maxNeedFuelText;

    [SerializeField] private Text _maxEnergyFromReactorsText;

    [SerializeField] private Text _minimumEnergyNeed;

    [SerializeField] private Text _maximumEnergyNeed;

    [SerializeField] private Button _equipButton;

    [SerializeField] private Button _selfDestructButton;

    [SerializeField] private Button _setStateIsCalculatorButton;

    [SerializeField] private Button _refuelButton;

    [SerializeField] private Button _repairButton;

    [SerializeField] private Button _equipmentState;

    [SerializeField] private Button _equipmentInfoButton;

    [SerializeField] private Button _itemSelectingInfoButton;

    [SerializeField] private GameObject _tempPanel;

    /// <summary>
    /// Entry 0 is the hull picture; entry i + 1 draws _itemSlotList[i], so a slot's UI index is its
    /// list index plus one.
    /// </summary>
    [SerializeField] private List<ItemUI> EquipmentSlotUIList = new List<ItemUI>();

    /// <summary>
    /// Slot type and size used to filter the candidate list while an item is being chosen; reset to
    /// Empty and 0 on a full reset.
    /// </summary>
    private SlotTypeEnum _selectedSlotType;

    private int _selectedSlotSize;

    /// <summary>
    /// True while the selection panel lists equipment for an empty slot; the redraw pass skips
    /// slots and bars while it is set.
    /// </summary>
    private bool _itemSelecting;

    /// <summary>
    /// True while the selection panel lists hulls for the calculator; it has the same
    /// redraw-blocking effect as _itemSelecting.
    /// </summary>
    private bool _shipSelecting;

    /// <summary>
    /// Static, so calculator mode outlives this instance; SetCalculatorState(true) flips it rather
    /// than setting it.
    /// </summary>
    internal static bool IsShipCalculator = false;

    private bool _equipmentNeedUpdate;

    /// <summary>
    /// Calculator blueprint; its equipment list is separate from the player's, so edits here never
    /// reach the live ship.
    /// </summary>
    private ShipBasic _blueprintsShip;

    /// <summary>
    /// Filled by reference in the StaticValues slot helpers on each redraw.
    /// </summary>
    private List<StaticValues.Slot> _slotsFreeCount;

    /// <summary>
    /// Slot descriptions with the equipment placed in each; index i is shown by UI entry i + 1, and
    /// Id is the UI index used for selection.
    /// </summary>
    private List<StaticValues.ItemSlot> _itemSlotList;

    /// <summary>
    /// Hull type being drawn: the player's in live mode, or the one picked in the calculator.
    /// </summary>
    private string _shipType;

    /// <summary>
    /// Set by EquipItem after a hull is picked; consumed and cleared by the next
    /// SetCalculatorState.
    /// </summary>
    private bool _newShipType;

    /// <summary>
    /// Calculator item waiting to be added to the blueprint by SetCalculatorState; null means
    /// nothing is pending.
    /// </summary>
    private CommonItem _newItem;

    /// <summary>
    /// -1 means nothing is selected, 0 means the hull, and n &gt; 0 means the slot at
    /// _itemSlotList[n - 1].
    /// </summary>
    private int _currentSelectedSlotId = -1;

    /// <summary>
    /// Rows shown by the selection panel; SelectItemByNumber and OpenItemInfoPanel index into it.
    /// </summary>
    private List<CommonItem> _currentItemList;

    private List<StaticValues.ItemSlot> _slots = new List<StaticValues.ItemSlot>();

    /// <summary>
    /// Row of _currentItemList chosen in the panel, or -1 when none is chosen.
    /// </summary>
    private int _currentSelectedItem = -1;

    /// <summary>
    /// Local copies of the hull and equipment catalogs, filled once in StartInit.
    /// </summary>
    private List<Item> _shipsList = new List<Item>();

    private List<Item> _itemsList = new List<Item>();

    public override FastUIType TabType
    {
        get
        {
            return FastUIType.Equipment;
        }
    }

    /// <summary>
    /// Checks references first; if one is missing, OnEnable clears enabled, which stops the
    /// per-frame Update polling. The forced UpdateTab then draws once right away.
    /// </summary>
    public override void InitTab(TabTitleButton tabTitleButton)
    {
        OnEnable();
        StartInit();
        base.InitTab(tabTitleButton);
        NeedUpdate = true;

        UpdateTab();
    }

    public override void UpdateTab()
    {
        // The full reset runs first, because SetCalculatorState at its end raises
        // _equipmentNeedUpdate and so lets the second block run in the same call.
        if (NeedUpdate)
        {
            NeedUpdate = false;
            _shipType = MainDataModel.PlayerShip.ShipType;
            _selectedSlotType = SlotTypeEnum.Empty;
            _selectedSlotSize = 0;
            // The slot-level badge is not used on the hull entry.
            EquipmentSlotUIList[0].SlotLevel.SetActive(false);
            _equipmentInfoButton.gameObject.SetActive(false);
            _itemSelectingInfoButton.gameObject.SetActive(false);

            // Only reactors count. Value is summed as fuel per cycle and Value2 as energy; for
            // example, two reactors with Value 3 and 5 show 8.
            var energyReactors =
                MainDataModel.PlayerShip.UserShipEquipment.Where(e => e.Item.Group == ItemGroupEnum.EnergyGenerator);
            _maxNeedFuelText.text = "Топлива на цикл: " + energyReactors.Sum(i => i.Item.ItemEquipment.Value);
            _maxEnergyFromReactorsText.text = "Максимально энергии: "
                                              + energyReactors.Sum(i => i.Item.ItemEquipment.Value2);
            _minimumEnergyNeed.text = "Минимум необходимо: " +
                                      StaticValues.GetCurrentMinimumPowerGrid(
                                          MainDataModel.PlayerShip.UserShipEquipment);
            _maximumEnergyNeed.text = "Максимум необходимо: " +
                                      StaticValues.GetCurrentMaximumPowerGrid(
                                          MainDataModel.PlayerShip.UserShipEquipment);
            // Passing true flips the calculator flag, so a full reset while in calculator mode
            // outside the editor returns to the live ship; otherwise state is only reapplied.
            SetCalculatorState(IsShipCalculator && !MainObjectScript.IsEditMode);
        }

        if (_equipmentNeedUpdate)
        {
            _equipmentNeedUpdate = false;
            EquipmentSlotUIList[0].SlotLevel.SetActive(false);
            // Slots and bars read this list, so the calculator shows the blueprint and live mode
            // shows the player's ship.
            var equipment = IsShipCalculator
                ? _blueprintsShip.UserShipEquipment
                : MainDataModel.PlayerShip.UserShipEquipment;

            // The editor's ship mirrors the list and hull type on each redraw.
            if (MainObjectScript.IsEditMode)
            {
                EditorUI.ShipForEditor.Type = _shipType;
                EditorUI.ShipForEditor.UserShipEquipment = equipment;
            }

            // While a selection panel is open, the slot layout and selection stay frozen.
            if (!_itemSelecting && !_shipSelecting)
            {
                int slotCount;
                // Gives the slot descriptions for the hull type and their count; the count
                // includes the hull entry, since only entries 1 through slotCount - 1 are switched
                // on.
                StaticValues.ShipIsHaveFreeSlotForEquip_GetSlots(ref _slotsFreeCount, _shipType, out _itemSlotList,
                    out slotCount);

                // Включение и настройка доступных слотов.
                for (var i = 0; i < slotCount - 1; i++)
                {
                    EquipmentSlotUIList[i + 1].gameObject.SetActive(true);
                    EquipmentSlotUIList[i + 1].SlotLevelText.text = _itemSlotList[i].Size.ToString();
                }

                // Reuses slotCount as the start index, hiding each UI entry past the hull's slots;
                // for example, slotCount 6 with 10 entries hides 6 through 9.
                for (; slotCount < EquipmentSlotUIList.Count; slotCount++)
                {
                    EquipmentSlotUIList[slotCount].gameObject.SetActive(false);
                }

                // Fills each slot description's Equipment from the equipment list; the sprite
                // loops below depend on it.
                StaticValues.ShipIsHaveFreeSlotForEquip_SetSlots(ref _slotsFreeCount, _shipType, ref _itemSlotList,
                    equipment);

                for (var i = 0; i < _itemSlotList.Count; i++)
                {
                    EquipmentSlotUIList[i + 1].EquipmentLevelImage.gameObject.SetActive(
                        _itemSlotList[i].Equipment != null);

                    if (_itemSlotList[i].Equipment != null)
                    {
                        // The item icon goes to the entry named by the slot's Id, while the
                        // background and level text use position i + 1.
                        SpriteHelper.LoadPicture(SpriteTypeEnum.Equipment,
                            _itemSlotList[i].Equipment.Item.Group,
                            EquipmentSlotUIList[_itemSlotList[i].Id].SlotButtonImage);

                        SpriteHelper.LoadPicture(SpriteTypeEnum.Equipment, "EmptySlot",
                            EquipmentSlotUIList[i + 1].BackgroundImage);

                        EquipmentSlotUIList[i + 1].EquipmentLevelText.text =
                            _itemSlotList[i].Equipment.Item.ItemEquipment.Size.ToString();
                        EquipmentSlotUIList[_itemSlotList[i].Id].SlotButtonImage.color = Color.white;
                        EquipmentSlotUIList[i + 1].BackgroundImage.color = Color.white;
                    }
                }

                for (var i = 0; i < _itemSlotList.Count; i++)
                {
                    // Empty slots get a black-tinted silhouette of the slot type's picture.
                    if (_itemSlotList[i].Equipment == null)
                    {
                        SpriteHelper.LoadPicture(SpriteTypeEnum.Equipment,
                            GetEmptySlotNameForPicture(_itemSlotList[i].Type),
                            EquipmentSlotUIList[_itemSlotList[i].Id].SlotButtonImage);

                        EquipmentSlotUIList[_itemSlotList[i].Id].SlotButtonImage.color = Color.black;

                        switch (_itemSlotList[i].Type)
                        {
                            // These four slot kinds are flagged with the error color and a warning
                            // background when empty; other kinds show a plain empty background.
                            case SlotTypeEnum.Drive:
                            case SlotTypeEnum.Sensor:
                            case SlotTypeEnum.LifeSupportSystem:
                            case SlotTypeEnum.CPU:
                                EquipmentSlotUIList[i + 1].BackgroundImage.color = ColorHelper.EquipmentStateError;
                                SpriteHelper.LoadPicture(SpriteTypeEnum.Equipment, "EmptySlotWarning",
                                    EquipmentSlotUIList[i + 1].BackgroundImage);
                                break;
                            default:
                                EquipmentSlotUIList[i + 1].BackgroundImage.color = Color.white;
                                SpriteHelper.LoadPicture(SpriteTypeEnum.Equipment, "EmptySlot",
                                    EquipmentSlotUIList[i + 1].BackgroundImage);
                                break;
                        }
                    }
                }

                SpriteHelper.LoadPicture(SpriteTypeEnum.Ship,
                    "Ship" + StaticValues.GetViewType(_shipType), EquipmentSlotUIList[0].SlotButtonImage);

                // The conditions below are computed, but the next statement sets the button hidden
                // anyway, so it never shows from here.
                _selfDestructButton.gameObject.SetActive(!MainObjectScript.IsEditMode &&
                                                        MainController.GameState != GameStateEnum.SelfDestruct
                                                        && !MainDataModel.CurrentCharacter.InStation
                                                        && MainController.GameState == GameStateEnum.GameOnSpace
                                                        && !IsShipCalculator && !_itemSelecting);

                #region Self destruct Button is disabled

                _selfDestructButton.gameObject.SetActive(false);

                #endregion

                // The index must fall inside the slot list; for example, selected id 3 with 5
                // slots is valid and reads index 2.
                var equipIsSelected = _currentSelectedSlotId > 0 && _itemSlotList.Count >
                                      _currentSelectedSlotId - 1;

                // Selecting the hull in the calculator turns the equip button into the hull-change
                // action.
                if (_currentSelectedSlotId == 0 && IsShipCalculator)
                {
                    _equipButton.GetComponentInChildren<Text>().text = "Изменить корпус корабля";
                    _equipButton.gameObject.SetActive(true);
                }
                else
                {
                    // The label reads install only for a valid empty slot; any other selection
                    // reads remove.
                    _equipButton.GetComponentInChildren<Text>().text =
                        equipIsSelected &&
                        _itemSlotList[_currentSelectedSlotId - 1].Equipment == null
                            ? "Установить оборудование"
                            : "Снять оборудование";

                    // Live fitting is offered only while docked; in calculator mode it is always
                    // offered.
                    _equipButton.gameObject.SetActive(_currentSelectedSlotId > 0
                                                      && (IsShipCalculator || MainDataModel.CurrentCharacter.InStation));
                }

                // Info is offered for the hull or for a filled slot, but not for an empty one.
                _equipmentInfoButton.gameObject.SetActive(_currentSelectedSlotId == 0 || (equipIsSelected &&
                                                                                          _itemSlotList[
                                                                                              _currentSelectedSlotId -
                                                                                              1].Equipment != null));

                if (equipIsSelected && _itemSlotList[_currentSelectedSlotId - 1].Equipment != null)
                {
                    _infoText.text = TextHelper.GetInfoTextByItem(_itemSlotList[_currentSelectedSlotId - 1].Equipment
                        .Item);
                }
                else if (equipIsSelected &&
                         _itemSlotList[_currentSelectedSlotId - 1].Equipment == null)
                {
                    _infoText.text = "Пустой слот." + "\nТип: "
                                     + _itemSlotList[_currentSelectedSlotId - 1].Type + "\nРазмер: "
                                     + _itemSlotList[_currentSelectedSlotId - 1].Size;
                }
                else if (_currentSelectedSlotId == 0)
                {
                    // Looks up the hull in the ship catalog by its ship value name, not by the
                    // item name.
                    var item =
                        StaticValues.ShipStatic.FirstOrDefault(
                            item1 => item1.ItemShipValue != null && item1.ItemShipValue.ItemShipName == _shipType);
                    if (item != null)
                    {
                        _infoText.text = TextHelper.GetInfoTextByItem(item);
                    }
                    else
                    {
                        _infoText.text = "Данные не найдены";
                    }
                }
                else
                {
                    _infoText.text = "Выберите оборудование для получения информации о нем.";
                }
            }

            // Stat bars and station buttons also wait until no selection panel is open.
            if (!_itemSelecting && !_shipSelecting)
            {
                #region Parameters of ship

                // Щиты.
                var shield = StaticValues.GetMaxShield(equipment);
                // The shield bar is hidden when the fitted equipment gives no shield.
                PlayerShipShieldProgressBar.gameObject.SetActive(shield > 0);
                // In the calculator the current value equals the maximum, so the bars show a fully
                // charged design; in live mode they show the ship's real state.
                PlayerShipShieldProgressBar.SetNewValue(shield,
                    IsShipCalculator
                        ? shield
                        : MainDataModel.PlayerShip.ShipCurrentValues.CurrentShield, false, true);

                // Энергия.
                var energy = StaticValues.GetMaxEnergy(equipment);

                PlayerShipEnergyProgressBar.SetNewValue(energy,
                    IsShipCalculator ? energy : MainDataModel.PlayerShip.ShipCurrentValues.CurrentEnergy, false, true);

                // Zero capacity is marked as an error; energy, fuel and armor follow the same
                // rule.
                PlayerShipEnergyProgressBar.SetBarColor(energy == 0
                    ? ColorHelper.EquipmentStateError
                    : ColorHelper.EquipmentStateOk);

                // Топливо.
                var fuel = StaticValues.GetMaxFuel(equipment);

                PlayerShipFuelProgressBar.SetNewValue(fuel,
                    IsShipCalculator ? fuel : MainDataModel.PlayerShip.ShipCurrentValues.CurrentFuel, false, true);

                PlayerShipFuelProgressBar.SetBarColor(fuel == 0
                    ? ColorHelper.EquipmentStateError
                    : ColorHelper.EquipmentStateOk);

                // Броня.
                var armor = StaticValues.GetMaxArmor(_shipType, equipment);

                PlayerShipArmorProgressBar.SetNewValue(armor,
                    IsShipCalculator
                        ? armor
                        : MainDataModel.PlayerShip.ShipCurrentValues.CurrentArmor, false, true);

                PlayerShipArmorProgressBar.SetBarColor(armor == 0
                    ? ColorHelper.EquipmentStateError
                    : ColorHelper.EquipmentStateOk);

                var maxCpu = StaticValues.GetMaxCPU(equipment);
                var currentCpu = StaticValues.GetCurrentCPU(equipment);
                _playerShipCPUProgressBar.SetNewValue(maxCpu,
                    currentCpu, false, false, "CPU: ");

                // Error when the fitted items use more CPU than is available, or when there is no
                // CPU at all; for example, max 10 with 12 used is flagged.
                _playerShipCPUProgressBar.SetBarColor(maxCpu < currentCpu || maxCpu == 0
                    ? ColorHelper.EquipmentStateError
                    : ColorHelper.EquipmentStateOk);

                // Capacity comes from the hull alone, while the requirement is the minimum grid
                // need of the fitted items.
                var maxPowerGrid = StaticValues.GetMaxPowerGrid(_shipType);
                var powerGrid = StaticValues.GetCurrentMinimumPowerGrid(equipment);

                _playerShipPowerGridProgressBar.SetNewValue(maxPowerGrid, powerGrid, false, false, "Power Grid: ");

                _playerShipPowerGridProgressBar.SetBarColor(
                    maxPowerGrid < powerGrid ? ColorHelper.EquipmentStateError : ColorHelper.EquipmentStateOk);
                #endregion
                #region Buttons

                // Station services only apply to the live, docked ship outside the editor and
                // outside item selection.
                var enabledInStation = !MainObjectScript.IsEditMode && MainDataModel.CurrentCharacter.InStation
                                       && !IsShipCalculator && !_itemSelecting;

                // Refuel shows only when the tank is below its maximum, and repair only when armor
                // is below its maximum.
                _refuelButton.gameObject.SetActive(enabledInStation && fuel >
                                                   MainDataModel.PlayerShip.ShipCurrentValues.CurrentFuel);

                _repairButton.gameObject.SetActive(enabledInStation && armor >
                                                   MainDataModel.PlayerShip.ShipCurrentValues.CurrentArmor);

                #endregion
            }
        }
    }

    /// <summary>
    /// Runs both from Unity and explicitly from InitTab. Each missing reference checked here is
    /// logged and disables the component; checking goes on, so every missing one is reported.
    /// </summary>
    private void OnEnable()
    {
        if (!PlayerShipArmorProgressBar)
        {
            Debug.Log("PlayerShipArmorProgressBar is not set.");
            enabled = false;
        }

        if (!PlayerShipShieldProgressBar)
        {
            Debug.Log("PlayerShipShieldProgressBar is not set.");
            enabled = false;
        }

        if (!PlayerShipEnergyProgressBar)
        {
            Debug.Log("PlayerShipEnergyProgressBar is not set.");
            enabled = false;
        }

        if (!PlayerShipFuelProgressBar)
        {
            Debug.Log("PlayerShipFuelProgressBar is not set.");
            enabled = false;
        }

        if (!_playerShipCPUProgressBar)
        {
            Debug.Log("_playerShipCPUProgressBar is not set.");
            enabled = false;
        }

        if (!_playerShipPowerGridProgressBar)
        {
            Debug.Log("_playerShipPowerGridProgressBar is not set.");
            enabled = false;
        }

        // A null or empty slot list also fails, because UpdateTab indexes entry 0 unconditionally.
        if (EquipmentSlotUIList == null || EquipmentSlotUIList.Count == 0)
        {
            Debug.Log("EquipmentSlotUIList is not set.");
            enabled = false;
        }

        if (!_infoText)
        {
            Debug.Log("_infoText is not set.");
            enabled = false;
        }

        if (!_equipButton)
        {
            Debug.Log("_equipButton is not set.");
            enabled = false;
        }

        if (!_selfDestructButton)
        {
            Debug.Log("_selfDestructButton is not set.");
            enabled = false;
        }

        if (!_setStateIsCalculatorButton)
        {
            Debug.Log("_setStateIsCalculatorButton is not set.");
            enabled = false;
        }

        if (!_refuelButton)
        {
            Debug.Log("_refuelButton is not set.");
            enabled = false;
        }

        if (!_repairButton)
        {
            Debug.Log("_repairButton is not set.");
            enabled = false;
        }

        if (!_maxNeedFuelText)
        {
            Debug.Log("_maxNeedFuelText is not set.");
            enabled = false;
        }

        if (!_maxEnergyFromReactorsText)
        {
            Debug.Log("_maxEnergyFromReactorsText is not set.");
            enabled = false;
        }

        if (!_minimumEnergyNeed)
        {
            Debug.Log("_minimumEnergyNeed is not set.");
            enabled = false;
        }

        if (!_maximumEnergyNeed)
        {
            Debug.Log("_maximumEnergyNeed is not set.");
            enabled = false;
        }
    }

    private void StartInit()
    {
        foreach (var item in StaticValues.ShipStatic)
        {
            _shipsList.Add(item);
        }

        foreach (var item in StaticValues.EquipmentStatic)
        {
            _itemsList.Add(item);
        }

        for (var i = 0; i < EquipmentSlotUIList.Count; i++)
        {
            // The copy gives each listener its own index; capturing i would leave every button
            // with the loop's final value.
            var number = i;
            EquipmentSlotUIList[i].StartInit();
            EquipmentSlotUIList[i].SlotButton.onClick.AddListener(() =>
            {
                SelectEquipmentSlotByNumber(number);
            });
        }

        _equipmentState.gameObject.SetActive(!MainObjectScript.IsEditMode);

        if (MainObjectScript.IsEditMode)
        {
            // The editor has no logged-in player, so a bare ship with no equipment is created for
            // the screen to read.
            MainDataModel.PlayerShip = new ShipBasic(new Ship()
            {
                Type = "RookieShip",
                UserShipEquipment = new List<ShipEquipment>()
            }, new Character(), false, false);

            // Flips the static flag, which puts the editor into calculator mode when the flag was
            // off.
            SetCalculatorState(true);
            NeedUpdate = true;
        }
    }

    /// <summary>
    /// Polling each frame lets other code request a redraw just by setting a flag.
    /// </summary>
    private void Update()
    {
        if (NeedUpdate || _equipmentNeedUpdate)
        {
            UpdateTab();
        }
    }

    /// <summary>
    /// Returns the picture name for an empty slot. The named kinds use their own name; otherwise a
    /// case-insensitive name check maps "slots" to the cargo-slot picture, "weapon" to the
    /// laser-weapon picture, and anything else to the generic empty picture.
    /// </summary>
    private string GetEmptySlotNameForPicture(SlotTypeEnum slotType)
    {
        switch (slotType)
        {
            case SlotTypeEnum.RigSlot:
            case SlotTypeEnum.Drive:
            case SlotTypeEnum.Sensor:
            case SlotTypeEnum.LifeSupportSystem:
            case SlotTypeEnum.Armor:
            case SlotTypeEnum.CPU:
                return slotType.ToString();
            default:
                if (slotType.ToString().ToLower().Contains("slots"))
                {
                    return ItemGroupEnum.CargoSlot.ToString();
                }
                else if (slotType.ToString().ToLower().Contains("weapon"))
                {
                    return ItemGroupEnum.LaserWeapon.ToString();
                }
                else
                {
                    return "EmptySlot";
                }
        }
    }

    /// <summary>
    /// Button handler with 0 for the hull and n for slot n; it redraws at once instead of waiting
    /// for the next frame.
    /// </summary>
    public void SelectEquipmentSlotByNumber(int slotNumber)
    {
        _currentSelectedSlotId = slotNumber;
        _equipmentNeedUpdate = true;
        UpdateTab();
    }

    /// <summary>
    /// Public entry point for the selection list's rows. The row is kept for the info button.
    /// </summary>
    public void SelectItemByNumber(int itemNumber)
    {
        _currentSelectedItem = itemNumber;
        _itemSelectingInfoButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only reveals the temporary panel object.
    /// </summary>
    public void TEMP_CLICK()
    {
        _tempPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Acts on the current selection. A filled slot is emptied, an empty slot opens the equipment
    /// picker, and the hull in calculator mode opens the hull picker.
    /// </summary>
    public void EquipOrUnequipFromSlot()
    {
        if (_currentSelectedSlotId > 0)
        {
            // Looks the slot up by Id rather than by index.
            var selectedSlot = _itemSlotList.FirstOrDefault(item => item.Id == _currentSelectedSlotId);
            if (selectedSlot != null && selectedSlot.Equipment != null)
            {
                if (IsShipCalculator)
                {
                    // Removes the last entry with the same item name, so one of several identical
                    // items goes at a time.
                    var s = _blueprintsShip.UserShipEquipment.LastOrDefault(item =>
                        item.Item != null && item.Item.Name == selectedSlot.Equipment.Item.Name);
                    if (s != null)
                    {
                        _blueprintsShip.UserShipEquipment.Remove(s);
                        _equipmentNeedUpdate = true;
                    }
                }
                else
                {
                    // In live mode the server moves the item to station storage, and nothing local
                    // changes here.
                    MainController.AppServerClient.send(CommandEnum.ItemFromEquipToStorage,
                        new ShipEquipment()
                        {
                            Item = selectedSlot.Equipment.Item,
                            SlotId = _currentSelectedSlotId
                        });
                }
            }
            else
            {
                // Setting this flag freezes the slot redraw until SetCalculatorState clears it.
                _itemSelecting = true;

                _selectedSlotType = selectedSlot.Type;
                _selectedSlotSize = selectedSlot.Size;

                if (!IsShipCalculator)
                {
                    try
                    {
                        // Keeps storage rows whose name is in the equipment catalog and whose
                        // catalog size and group fit the slot. If the query throws, the error is
                        // logged and _currentItemList keeps its previous contents.
                        _currentItemList =
                            MainDataModel.CurrentStationStorage.Where(st =>
                                    st.ItemName != null &&
                                    StaticValues.EquipmentStatic.FirstOrDefault(equipment => equipment.Name == st.ItemName) !=
                                    null &&
                                    StaticValues.ItemToSlotIsOk(
                                        StaticValues.EquipmentStatic.FirstOrDefault(equipment => equipment.Name == st.ItemName)
                                            .ItemEquipment
                                            .Size, _selectedSlotSize,
                                        StaticValues.EquipmentStatic.FirstOrDefault(
                                                equipment => equipment.Name == st.ItemName)
                                            .Group, _selectedSlotType))
                                .ToList();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Error " + ex.Message);
                    }
                }
                else if (_itemSelecting)
                {
                    // The calculator offers every catalog item that fits the slot, each as a
                    // single unit.
                    _currentItemList = new List<CommonItem>();
                    foreach (var item in _itemsList.Where(item => StaticValues.ItemToSlotIsOk(item.ItemEquipment.Size,
                        _selectedSlotSize, item.Group, _selectedSlotType)))
                    {
                        _currentItemList.Add(new CommonItem()
                        {
                            ItemName = item.Name,
                            Count = 1
                        });
                    }
                }

                ((SelectItemListUI) ViewGlobalController.SelectItemView).InitPanel(EquipItem,
                    _currentItemList,
                    "Выбор оборудования для установки " + (IsShipCalculator ? "из списка." : "со склада."),
                    "Установить оборудование", SpriteTypeEnum.Equipment, "Предметов", IsShipCalculator);
                ViewGlobalController.SelectItemView.SetActive(true);
            }
        }
        else if (IsShipCalculator && _currentSelectedSlotId == 0)
        {
            // The calculator offers each hull in the catalog, one unit each.
            _currentItemList = new List<CommonItem>();
            foreach (var item in _shipsList)
            {
                _currentItemList.Add(new CommonItem()
                {
                    ItemName = item.Name,
                    Count = 1
                });
            }

            _shipSelecting = true;
            ((SelectItemListUI) ViewGlobalController.SelectItemView).InitPanel(EquipItem,
                _currentItemList,
                "Выбор корпуса корабля из списка.", "Выбрать корпус", SpriteTypeEnum.Ship, "Кораблей", IsShipCalculator);
            ViewGlobalController.SelectItemView.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the button, arms the self-destruct timers, and switches the game state. The in-space
    /// view is flagged to redraw for the new state.
    /// </summary>
    public void SelfDestruct()
    {
        _selfDestructButton.gameObject.SetActive(false);
        SelfDestructUIViewLogic.SelfDestructTimerPlus = Time.time + 1f;
        SelfDestructUIViewLogic.SelfDestructTimer = 5f;

        MainController.GameState = GameStateEnum.SelfDestruct;
        ViewGlobalController.InSpaceView.NeedUpdate = true;
        SelfDestructUIViewLogic.InitTimer = true;
    }

    /// <summary>
    /// true flips calculator mode and false keeps it; either way, pending hull or item choices are
    /// applied, selection is cleared and a redraw is requested.
    /// </summary>
    public void SetCalculatorState(bool newState)
    {
        if (newState)
        {
            // Entering the calculator snapshots the player's hull and equipment into a new list,
            // so later adds and removes affect only the blueprint.
            IsShipCalculator = !IsShipCalculator;

            if (IsShipCalculator)
            {
                _newItem = null;
                var equipment = new List<ShipEquipment>();
                foreach (var item in MainDataModel.PlayerShip.UserShipEquipment)
                {
                    equipment.Add(item);
                }

                _blueprintsShip = new ShipBasic()
                {
                    ShipType = MainDataModel.PlayerShip.ShipType,
                    UserShipEquipment = equipment
                };
            }
        }

        if (IsShipCalculator)
        {
            // A newly picked hull replaces the blueprint with a fresh empty ShipBasic, dropping
            // the fitted equipment; _shipType set by EquipItem drives drawing.
            if (_newShipType)
            {
                _blueprintsShip = new ShipBasic();
            }
            else if (_newItem != null)
            {
                // The pending item is resolved by name against the equipment catalog; an unknown
                // name is logged and nothing is added.
                var itemNew = StaticValues.EquipmentStatic.FirstOrDefault(i => i.Name == _newItem.ItemName);
                if (itemNew != null)
                {
                    _blueprintsShip.UserShipEquipment.Add(new ShipEquipment() {Item = itemNew});
                }
                else
                {
                    Debug.LogError("Не найден предмет!");
                }
            }
        }
        else
        {
            // Live mode always draws the player's real hull.
            _shipType = MainDataModel.PlayerShip.ShipType;
        }

        _newShipType = false;
        _itemSelecting = false;
        _shipSelecting = false;
        _setStateIsCalculatorButton.GetComponentInChildren<Text>().text = IsShipCalculator ? "Корабль" : "Проектировщик";
        // Selection is dropped on every state change, so stale slot ids never point into a rebuilt
        // slot list.
        _currentSelectedSlotId = -1;
        _equipmentInfoButton.gameObject.SetActive(false);
        _slots = StaticValues.GetSlotTypeCountByShipType(IsShipCalculator
            ? _blueprintsShip.ShipType
            : MainDataModel.PlayerShip.ShipType);
        _equipmentNeedUpdate = true;
    }

    /// <summary>
    /// The amount is the missing fuel; for example, max 500 with 320 current gives 180. If that is
    /// more than the wallet, the player confirms through an alert whose first button sends;
    /// otherwise it is sent directly.
    /// </summary>
    public void Refuel()
    {
        _refuelButton.gameObject.SetActive(false);
        var newCount =
          StaticValues.GetMaxFuel(MainDataModel.PlayerShip.UserShipEquipment) -
          MainDataModel.PlayerShip.ShipCurrentValues.CurrentFuel;
        if (newCount > MainDataModel.Wallet)
        {
            MainController.AlertList.Add(
                new AlertData
                {
                    Title = "Малое кол-во денег на счете",
                    Text =
                        "Заправка будет совершена, но на вашем счете будет отрицательный баланс. Вы сможете совершать некоторые операции по техническому обслуживанию в долг, но большинство рыночных операций будет заблокировано.",
                    FirstButtonAction = RefuelSend
                });
        }
        else
        {
            RefuelSend();
        }
    }

    /// <summary>
    /// Recomputes the amount when sent, so a confirmation made later uses the fuel level at that
    /// moment.
    /// </summary>
    private void RefuelSend()
    {
        MainController.AppServerClient.send(CommandEnum.Refill,
            StaticValues.GetMaxFuel(MainDataModel.PlayerShip.UserShipEquipment) -
            MainDataModel.PlayerShip.ShipCurrentValues.CurrentFuel);
    }

    /// <summary>
    /// Works like Refuel, measuring the gap from ArmorMax to current armor.
    /// </summary>
    public void Repair()
    {
        _repairButton.gameObject.SetActive(false);
        var newCount = MainDataModel.PlayerShip.ArmorMax - MainDataModel.PlayerShip.ShipCurrentValues.CurrentArmor;
        if (newCount > MainDataModel.Wallet)
        {
            MainController.AlertList.Add(
                new AlertData
                {
                    Title = "Малое кол-во денег на счете",
                    Text =
                        "Ремонт будет совершен, но на вашем счете будет отрицательный баланс. Вы сможете совершать некоторые операции по техническому обслуживанию в долг, но большинство рыночных операций будет заблокировано.",
                    FirstButtonAction = RepairSend
                });
        }
        else
        {
            RepairSend();
        }
    }

    private void RepairSend()
    {
        MainController.AppServerClient.send(CommandEnum.RepairArmor,
            MainDataModel.PlayerShip.ArmorMax -
            MainDataModel.PlayerShip.ShipCurrentValues.CurrentArmor);
    }

    /// <summary>
    /// Picks the info source by mode. The selection lists use _currentSelectedItem, which
    /// SelectItemByNumber sets and EquipItem resets to -1.
    /// </summary>
    public void OpenItemInfoPanel()
    {
        // The checks go from open pickers, to a selected slot, to the hull; the picker branches
        // rely on a row having been chosen through SelectItemByNumber.
        if (_itemSelecting)
        {
            ((InfoPanelUI) ViewGlobalController.InfoPanelView).InitInfoPanel(InfoPanelType.Item,
                _currentItemList[_currentSelectedItem].ItemName);
        }
        else if (_shipSelecting)
        {
            ((InfoPanelUI) ViewGlobalController.InfoPanelView).InitInfoPanel(InfoPanelType.Ship,
                _currentItemList[_currentSelectedItem].ItemName);
        }
        else if (_currentSelectedSlotId != 0)
        {
            ((InfoPanelUI)ViewGlobalController.InfoPanelView).InitInfoPanel(InfoPanelType.Item,
                _itemSlotList[_currentSelectedSlotId - 1].Equipment.ItemName);
        }
        else
        {
            ((InfoPanelUI) ViewGlobalController.InfoPanelView).InitInfoPanel(InfoPanelType.Ship,
                _shipType);
        }

        ViewGlobalController.InfoPanelView.SetActive(true);
    }

    /// <summary>
    /// Callback from the selection panel. A null item clears any pending calculator item, a live
    /// item goes to the server by name, and a calculator item or hull is stored as pending. The
    /// closing SetCalculatorState(false) applies it without changing mode.
    /// </summary>
    private void EquipItem(CommonItem currentSelectedItem)
    {
        _currentSelectedItem = -1;
        _itemSelectingInfoButton.gameObject.SetActive(false);
        if (currentSelectedItem == null)
        {
            // Nothing chosen leaves no item for SetCalculatorState to add.
            _newItem = null;
        }
        else if (_itemSelecting)
        {
            if (!IsShipCalculator)
            {
                MainController.AppServerClient.send(CommandEnum.ItemFromStorageToEquip,
                    currentSelectedItem.ItemName);
            }
            else
            {
                _newItem = currentSelectedItem;
            }
        }
        else
        {
            // Hull choice: the catalog item name maps to its ship type name, which becomes the
            // drawn hull type.
            var item =
                StaticValues.ShipStatic.FirstOrDefault(
                    s => s.Name == currentSelectedItem.ItemName);
            if (item != null)
            {
                _shipType = item.ItemShipValue.ItemShipName;
                _newShipType = true;
            }
            else
            {
                Debug.LogError("Корабль не найден.");
            }
        }

        SetCalculatorState(false);
    }
}

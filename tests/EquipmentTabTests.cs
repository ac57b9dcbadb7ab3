/*
 * Drives the equipment tab through a Game, sending text commands such as click and wait, and
 * checks the lines each one returns. Screen lines read as path: value, and anything the server
 * receives appears as a line starting with "server got". Start resets the static state that
 * outlives a test before it builds a fresh Game. The assembly attribute turns off parallel runs,
 * so no two tests share those statics at once.
 */
using System.Collections.Generic;
using System.Linq;
using SqlAdapter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the tab, on the scene that the start builds, clicking as a player would.
/// </summary>
public class EquipmentTabTests
{
    private Game _game;

    private List<string> _screen;

    /// <summary>
    /// Each test calls this first: it resets the statics, then builds the Game, and Frame gives the
    /// first screen into _screen. EditModeDesignsARookieShip is the only test that passes true.
    /// </summary>
    private void Start(bool editMode = false)
    {
        EquipmentTab.IsShipCalculator = false;
        MainDataModel.CurrentCharacter = new Character();
        MainController.AlertList.Clear();
        MainController.GameState = GameStateEnum.GameOnSpace;
        _game = new Game(editMode);
        _screen = _game.Frame();
    }

    /// <summary>
    /// Runs one click per name in order and joins all the returned lines, so an assertion sees the
    /// output of every step, not only the last.
    /// </summary>
    private List<string> Click(params string[] names)
    {
        return names.SelectMany(name => _game.Run("click " + name)).ToList();
    }

    /// <summary>
    /// Passes when no line reports something received by the server; it checks steps that must stay
    /// local.
    /// </summary>
    private static void NothingSent(List<string> lines)
    {
        Assert.DoesNotContain(lines, l => l.StartsWith("server got"));
    }

    [Fact]
    public void OpeningTheTabDrawsTheShip()
    {
        Start();
        // Only the first frame is checked: the empty Slot2 gets a red background, and no shield
        // bar line is drawn at all.
        Assert.Contains("_equipmentTab/_maxNeedFuelText: Топлива на цикл: 6", _screen);
        Assert.Contains("_equipmentTab/_maxEnergyFromReactorsText: Максимально энергии: 20", _screen);
        Assert.Contains("_equipmentTab/Slot1/SlotButtonImage: Equipment/Drive, RGBA(1, 1, 1, 1), fill 1", _screen);
        Assert.Contains("_equipmentTab/Slot2/BackgroundImage: Equipment/EmptySlotWarning, RGBA(1, 0, 0, 1), fill 1",
            _screen);
        Assert.Contains("_equipmentTab/PlayerShipFuelProgressBar/_valueText: 40/100 (40%)", _screen);
        Assert.Contains("_equipmentTab/_playerShipCPUProgressBar/_valueText: CPU: 7/30", _screen);
        Assert.DoesNotContain(_screen, l => l.StartsWith("_equipmentTab/PlayerShipShieldProgressBar"));
    }

    [Fact]
    public void SelectingASlotShowsWhatItHolds()
    {
        Start();
        // Checks three kinds of slot: a fitted module offers removal, an empty slot names its type
        // and offers fitting, and Slot0, the hull, hides the equip button.
        var module = Click("Slot1/SlotButton");
        Assert.Contains("_equipmentTab/_infoText: Drive1 | Группа: Drive | Размер: 1 | Значение: 0 | Энергия: 0 | CPU: 5"
                        + " | Power Grid: 2-4", module);
        Assert.Contains("_equipmentTab/_equipButton: [Снять оборудование]", module);
        var empty = Click("Slot2/SlotButton");
        Assert.Contains("_equipmentTab/_infoText: Пустой слот. | Тип: Sensor | Размер: 1", empty);
        Assert.Contains("_equipmentTab/_equipButton: [Установить оборудование]", empty);
        var hull = Click("Slot0/SlotButton");
        // Matches TextHelper's hull branch: the hull has no equipment block, so Броня comes right
        // after Группа.
        Assert.Contains("_equipmentTab/_infoText: RookieShip | Группа: Ship | Броня: 100 | Power Grid: 20 | Слотов: 10",
            hull);
        Assert.Contains("_equipmentTab/_equipButton: hidden", hull);
    }

    [Fact]
    public void UnfittingAsksTheServerForTheSlot()
    {
        Start();
        // The equip button on a fitted slot sends ItemFromEquipToStorage with the item and its
        // SlotId, here 1.
        Assert.Contains(Click("Slot1/SlotButton", "_equipButton"),
            l => l.StartsWith("server got: ItemFromEquipToStorage {\"Item\":{\"Name\":\"Drive1\"") && l.Contains("\"SlotId\":1"));
    }

    [Fact]
    public void FittingOffersTheStoredModulesThatFit()
    {
        Start();
        // Only one stored module fits Slot2, so there is no Row1, and Apply sends that module's
        // name. Closing the list instead of applying sends nothing.
        var list = Click("Slot2/SlotButton", "_equipButton");
        Assert.Contains("_selectItemView/Row0: [Sensor1, Предметов: 1]", list);
        Assert.DoesNotContain(list, l => l.StartsWith("_selectItemView/Row1"));
        Assert.Contains("server got: ItemFromStorageToEquip \"Sensor1\"", Click("Row0", "_applyButton"));
        list = Click("Slot10/SlotButton", "_equipButton");
        Assert.Contains("_selectItemView/Row0: [Shield1, Предметов: 1]", list);
        NothingSent(Click("Row0", "_selectItemView/_closeButton"));
    }

    [Fact]
    public void DesignerFitsABlueprintAndLeavesTheShip()
    {
        Start();
        // In calculator mode, fitting changes only the drawn figures: CPU goes from 7 to 12 and
        // back again, an unfitted slot turns black, and a hull swap to Row1 blacks out Slot1.
        var fitted = Click("_setStateIsCalculatorButton", "Slot2/SlotButton", "_equipButton", "Row0", "_applyButton");
        Assert.Contains("_equipmentTab/PlayerShipFuelProgressBar/_valueText: 100/100 (100%)", fitted);
        Assert.Contains("_equipmentTab/Slot2/SlotButtonImage: Equipment/Sensor, RGBA(1, 1, 1, 1), fill 1", fitted);
        Assert.Contains("_equipmentTab/_playerShipCPUProgressBar/_valueText: CPU: 12/30", fitted);
        var unfitted = Click("Slot2/SlotButton", "_equipButton");
        Assert.Contains("_equipmentTab/Slot2/SlotButtonImage: Equipment/Sensor, RGBA(0, 0, 0, 1), fill 1", unfitted);
        Assert.Contains("_equipmentTab/_playerShipCPUProgressBar/_valueText: CPU: 7/30", unfitted);
        var hull = Click("Slot0/SlotButton", "_equipButton", "Row1", "_applyButton");
        Assert.Contains("_equipmentTab/Slot0/SlotButtonImage: Ship/Ship2, RGBA(1, 1, 1, 1), fill 1", hull);
        Assert.Contains("_equipmentTab/Slot1/SlotButtonImage: Equipment/Drive, RGBA(0, 0, 0, 1), fill 1", hull);
        Assert.Contains("_equipmentTab/PlayerShipArmorProgressBar/_valueText: 200/200 (100%)", hull);
        NothingSent(fitted.Concat(unfitted).Concat(hull).ToList());
        // The real ship keeps its type and its 7 modules after all the calculator steps.
        Assert.Equal("RookieShip", MainDataModel.PlayerShip.ShipType);
        Assert.Equal(7, MainDataModel.PlayerShip.UserShipEquipment.Count);
    }

    [Fact]
    public void RefuelAndRepairSendTheMissingAmountOrAskFirst()
    {
        Start();
        // Repair sends its amount at once. Refuel first opens an alert, and only its first button
        // sends Refill 60, the missing fuel from 40/100.
        Assert.Contains("server got: RepairArmor 50", Click("_repairButton"));
        var alert = Click("_refuelButton");
        Assert.Contains("_panel/_title: Малое кол-во денег на счете", alert);
        NothingSent(alert);
        Assert.Contains("server got: Refill 60", Click("_firstButton"));
    }

    [Fact]
    public void InfoPanelShowsAModuleTheHullAndAListRow()
    {
        Start();
        // The info button shows the selected slot's item or the hull. Inside the select list,
        // _itemSelectingInfoButton shows the chosen row instead.
        Assert.Contains("_infoPanelView/_title: Drive1", Click("Slot1/SlotButton", "_equipmentInfoButton"));
        Assert.Contains("_infoPanelView/_title: RookieShip",
            Click("_infoPanelView/_closeButton", "Slot0/SlotButton", "_equipmentInfoButton"));
        Click("_infoPanelView/_closeButton", "Slot10/SlotButton", "_equipButton", "Row0");
        Assert.Contains("_infoPanelView/_title: Shield1", Click("_itemSelectingInfoButton"));
    }

    [Fact]
    public void EditModeDesignsARookieShip()
    {
        // Edit mode relabels the calculator button and prints the editor ship's modules after its
        // type. The list is empty at first, gains Drive1 when it is fitted, and is empty again
        // once it is removed.
        Start(true);
        Assert.Contains("_equipmentTab/_setStateIsCalculatorButton: [Корабль]", _screen);
        Assert.Contains("EditorUI.ShipForEditor: RookieShip: ", _screen);
        Assert.Contains("EditorUI.ShipForEditor: RookieShip: Drive1",
            Click("Slot1/SlotButton", "_equipButton", "Row0", "_applyButton"));
        Assert.Contains("EditorUI.ShipForEditor: RookieShip: ", Click("Slot1/SlotButton", "_equipButton"));
    }

    [Fact]
    public void SelfDestructCountsDownThenTellsTheServer()
    {
        Start();
        // The countdown is started directly, not by a click, and wait moves time on. After 1.2 s
        // it shows 4; after 5.7 s in all it shows 0, and the server gets SelfDestruct exactly
        // once.
        _game.Tab.SelfDestruct();
        Assert.Contains("_inSpaceView/_timerText: Самоуничтожение через: 5", _game.Frame());
        Assert.Contains("_inSpaceView/_timerText: Самоуничтожение через: 4", _game.Run("wait 1.2"));
        var end = _game.Run("wait 4.5");
        Assert.Contains("_inSpaceView/_timerText: Самоуничтожение через: 0", end);
        Assert.Single(end, "server got: SelfDestruct null");
        Assert.Contains("_equipmentTab/_tempPanel: shown", Click("_equipmentState"));
    }
}

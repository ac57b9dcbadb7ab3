/*
 * Builds a scene of UI objects, sets their serialized fields, wires their buttons and, outside
 * edit mode, seeds the player's data, all before sending Awake and Start so the scripts read those
 * values. Run turns a text command into a click or a stretch of frames. Frame snapshots each
 * active object as a path and a display string, reports what differs from the snapshot kept in
 * _screen, and appends the lines the server received. MainDataModel and MainController.AlertList
 * are statics shared across Game instances; only Scene.Objects is cleared here.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using SqlAdapter;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does what Unity and the scene file do: builds the scene, wires its buttons, sends Awake and
/// Start, runs frames and clicks, and tells what changed on screen and what the server got.
/// </summary>
internal class Game
{
    public readonly GameServer Server = new GameServer();

    public readonly EquipmentTab Tab;

    public readonly SelectItemListUI SelectItemList;

    public readonly InfoPanelUI InfoPanel;

    public readonly AlertUI Alert;

    /// <summary>
    /// Last frame's snapshot, from path to display string; it starts empty, so the first Frame
    /// lists every active object.
    /// </summary>
    private Dictionary<string, string> _screen = new Dictionary<string, string>();

    public Game(bool editMode)
    {
        Scene.Objects.Clear();
        // Must be set before Awake, because MainObjectScript.Awake copies _isEditMode into the
        // static IsEditMode that Frame checks.
        Scene.Set(Scene.Create<MainObjectScript>("MainObjectScript", null), "_isEditMode", editMode);
        var controller = Scene.Create<MainController>("MainController", null);
        // Host and port must be in place before Awake, where MainController opens the server
        // connection with them.
        Scene.Set(controller, "_host", "127.0.0.1");
        Scene.Set(controller, "_port", Server.Port);
        var views = Scene.Create<ViewGlobalController>("Views", null);
        SelectItemList = Scene.Get<SelectItemListUI>(views, "_selectItemView");
        InfoPanel = Scene.Get<InfoPanelUI>(views, "_infoPanelView");
        Alert = Scene.Create<AlertUI>("Alert", null);
        Tab = Scene.Get<EquipmentTab>(Scene.Create<FastUI>("FastUI", null), "_equipmentTab");

        var rows = Scene.Get<List<Button>>(SelectItemList, "_rows");
        // Twelve row buttons for the pick list; InitPanel hides those past the item count, so Run
        // can only click rows that have an item.
        for (var i = 0; i < 12; i++)
        {
            // A per-row copy of the index; if the listener captured i, every row would see its
            // final value of 12.
            var number = i;
            rows.Add(Scene.Create<Button>("Row" + i, SelectItemList.gameObject));
            rows[i].onClick.AddListener(() =>
            {
                SelectItemList.SelectItem(number);
                Tab.SelectItemByNumber(number);
            });
        }

        // Thirteen cells cover the largest slotCount in the catalog: Frigate's 12 slots plus the
        // hull's slot 0.
        for (var i = 0; i < 13; i++)
        {
            var slot = Scene.Create<ItemUI>("Slot" + i, Tab.gameObject);
            slot.SlotLevelText.gameObject.parent = slot.SlotLevel;
            slot.EquipmentLevelText.gameObject.parent = slot.EquipmentLevelImage.gameObject;
            Scene.Get<List<ItemUI>>(Tab, "EquipmentSlotUIList").Add(slot);
        }

        foreach (var name in new[] {"_title", "_text", "_firstButton", "_closeButton"})
        {
            Scene.Get<Component>(Alert, name).gameObject.parent = Scene.Get<GameObject>(Alert, "_panel");
        }

        On(Tab, "_equipButton", Tab.EquipOrUnequipFromSlot);
        On(Tab, "_setStateIsCalculatorButton", () => Tab.SetCalculatorState(true));
        On(Tab, "_refuelButton", Tab.Refuel);
        On(Tab, "_repairButton", Tab.Repair);
        On(Tab, "_equipmentInfoButton", Tab.OpenItemInfoPanel);
        On(Tab, "_itemSelectingInfoButton", Tab.OpenItemInfoPanel);
        On(Tab, "_equipmentState", Tab.TEMP_CLICK);
        On(Tab, "_selfDestructButton", Tab.SelfDestruct);
        On(SelectItemList, "_applyButton", SelectItemList.Apply);
        On(SelectItemList, "_closeButton", SelectItemList.Close);
        On(InfoPanel, "_closeButton", () => InfoPanel.SetActive(false));
        On(Alert, "_firstButton", Alert.FirstButton);
        On(Alert, "_closeButton", Alert.Close);

        SelectItemList.SetActive(false);
        InfoPanel.SetActive(false);
        Scene.Get<GameObject>(Tab, "_tempPanel").SetActive(false);
        Scene.Get<Text>(Scene.Get<SelfDestructUIViewLogic>(views, "_inSpaceView"), "_timerText").gameObject
            .SetActive(false);

        if (!editMode)
        {
            // What the server sends at login: docked, an empty sensor slot, fuel and armor missing,
            // money for the repair but not for the refuel.
            MainDataModel.CurrentCharacter = new Character {InStation = true};
            // SlotIds follow GetSlotTypeCountByShipType's numbering for RookieShip: 1 drive, 3
            // life support, 4 CPU, 5 armor, 7 to 9 internal, which leaves 2 (sensor), 6 (weapon)
            // and 10 empty.
            MainDataModel.PlayerShip = new ShipBasic(new Ship
            {
                Type = "RookieShip",
                UserShipEquipment = new[]
                    {
                        ("Drive1", 1), ("LifeSupport1", 3), ("CPU1", 4), ("Armor1", 5), ("Reactor1", 7), ("Reactor1", 8),
                        ("FuelTank1", 9)
                    }
                    .Select(e => new ShipEquipment
                        {Item = StaticValues.EquipmentStatic.First(i => i.Name == e.Item1), SlotId = e.Item2})
                    .ToList()
            }, MainDataModel.CurrentCharacter, false, false);
            // Both full flags were false, so these lines set the figures directly. The maxima from
            // the catalog are armor 100 hull + 50 Armor1 = 150, fuel 100 from FuelTank1, and
            // energy 2 × 10 = 20 from the reactors.
            MainDataModel.PlayerShip.ShipCurrentValues.CurrentArmor = 100;
            MainDataModel.PlayerShip.ShipCurrentValues.CurrentFuel = 40;
            MainDataModel.PlayerShip.ShipCurrentValues.CurrentEnergy = 20;
            MainDataModel.Wallet = 55;
            MainDataModel.CurrentStationStorage = new List<CommonItem>
            {
                new CommonItem {ItemName = "Sensor1", Count = 1},
                new CommonItem {ItemName = "Sensor2", Count = 1},
                new CommonItem {ItemName = "Drive1", Count = 2},
                new CommonItem {ItemName = "Shield1", Count = 1},
                new CommonItem {ItemName = "Ore", Count = 10}
            };
        }

        // Awake is sent before Start, so Start code finds the connection and IsEditMode already
        // set.
        Scene.Send("Awake");
        Scene.Send("Start");
    }

    private static void On(object owner, string button, UnityAction action)
    {
        Scene.Get<Button>(owner, button).onClick.AddListener(action);
    }

    /// <summary>
    /// "click NAME" clicks the first active button whose path ends with NAME; "wait SECONDS" runs
    /// frames while the time passes. Returns what changed.
    /// </summary>
    public List<string> Run(string command)
    {
        // Splits at the first space only, so a name may itself contain spaces; any other verb just
        // runs a frame.
        var words = command.Split(' ', 2);
        var output = new List<string>();
        if (words[0] == "click")
        {
            // Both sides start with a slash so that NAME matches whole path segments:
            // '_closeButton' matches 'X/_closeButton' but not 'X/My_closeButton'. The first active
            // match in scene order wins.
            var button = Scene.Objects.Where(o => o.activeInHierarchy && ("/" + Path(o)).EndsWith("/" + words[1]))
                .SelectMany(o => o.components).OfType<Button>().FirstOrDefault();
            if (button)
            {
                button.onClick.Invoke();
            }
            else
            {
                output.Add("no active button " + words[1]);
            }
        }
        else if (words[0] == "wait")
        {
            // Invariant culture makes '0.5' mean half a second under any locale; each pass sleeps
            // 50 ms and then sends Update until Time.time reaches the end.
            var end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture);
            while (Time.time < end)
            {
                Thread.Sleep(50);
                Scene.Send("Update");
            }
        }

        return Frame(output);
    }

    /// <summary>
    /// Runs a frame, then tells each text, picture, button and panel that changed, and each
    /// command that the server got.
    /// </summary>
    public List<string> Frame(List<string> output = null)
    {
        output = output ?? new List<string>();
        Scene.Send("Update");
        var screen = new Dictionary<string, string>();
        // Only active objects are listed, so an object that became inactive turns up below as
        // hidden.
        foreach (var o in Scene.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.components.OfType<Text>().FirstOrDefault();
            var image = o.components.OfType<Image>().FirstOrDefault();
            // The first matching kind wins: a button shows its label in brackets, then text, then
            // picture. An object with no components shows as 'shown', and other objects are left
            // out.
            if (o.components.OfType<Button>().Any())
            {
                screen[Path(o)] = "[" + text.text + "]";
            }
            else if (text)
            {
                screen[Path(o)] = text.text.Replace("\n", " | ");
            }
            else if (image)
            {
                screen[Path(o)] = (image.sprite ? image.sprite.name : "no picture") + ", " + image.color + ", fill "
                                  + image.fillAmount.ToString(CultureInfo.InvariantCulture);
            }
            else if (o.components.Count == 0)
            {
                screen[Path(o)] = "shown";
            }
        }

        if (MainObjectScript.IsEditMode)
        {
            screen["EditorUI.ShipForEditor"] = EditorUI.ShipForEditor.Type + ": "
                                               + string.Join(", ", EditorUI.ShipForEditor.UserShipEquipment.Select(e => e.ItemName));
        }

        output.AddRange(screen.Where(p => !_screen.TryGetValue(p.Key, out var old) || old != p.Value)
            .Select(p => p.Key + ": " + p.Value));
        output.AddRange(_screen.Keys.Where(k => !screen.ContainsKey(k)).Select(k => k + ": hidden"));
        _screen = screen;
        // Drains the lines the server received; the loop ends at the first take that gets nothing
        // within its 200 ms limit.
        while (Server.Commands.TryTake(out var line, 200))
        {
            output.Add("server got: " + line);
        }

        return output;
    }

    private static string Path(GameObject o)
    {
        // The root and its direct children are named alone, and deeper objects get their parent's
        // path: Z under Y under root X gives 'Y/Z'.
        return o.parent == null || o.parent.parent == null ? o.name : Path(o.parent) + "/" + o.name;
    }
}

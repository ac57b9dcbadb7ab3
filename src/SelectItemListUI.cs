/*
 * InitPanel prepares one pick: it stores the callback, items and sprite type, clears the selection
 * and picture, and labels one row per item while hiding the rest. A row click calls SelectItem,
 * which records the index and loads that item's picture. Apply and Close both hide the view and
 * call the callback once: Apply passes the picked item, or null if nothing was picked, and Close
 * always passes null.
 */
using System;
using System.Collections.Generic;
using SqlAdapter;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list to pick one item from: a row button of the pool for each item, the picked item's
/// picture, and a button that hands the pick back.
/// </summary>
internal class SelectItemListUI : ViewUI
{
    [SerializeField] private Text _title;

    [SerializeField] private Image _picture;

    [SerializeField] private Button _applyButton;

    [SerializeField] private Button _closeButton;

    [SerializeField] private List<Button> _rows = new List<Button>();

    private Action<CommonItem> _callback;

    private List<CommonItem> _items;

    private SpriteTypeEnum _spriteType;

    /// <summary>
    /// A value of -1 means nothing has been picked yet; Apply then hands back null.
    /// </summary>
    private int _selectedItem = -1;

    public void InitPanel(Action<CommonItem> callback, List<CommonItem> items, string title, string buttonText,
        SpriteTypeEnum spriteType, string countTitle, bool isCalculator)
    {
        _callback = callback;
        _items = items;
        _spriteType = spriteType;
        _selectedItem = -1;
        _title.text = title;
        _applyButton.GetComponentInChildren<Text>().text = buttonText;
        _picture.sprite = null;
        for (var i = 0; i < _rows.Count; i++)
        {
            // Items beyond the row count get no row; with 15 items only the first 12 are shown.
            _rows[i].gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                _rows[i].GetComponentInChildren<Text>().text =
                    items[i].ItemName + (isCalculator ? "" : ", " + countTitle + ": " + items[i].Count);
            }
        }
    }

    public void SelectItem(int number)
    {
        _selectedItem = number;
        SpriteHelper.LoadPicture(_spriteType, _items[number].ItemName, _picture);
    }

    public void Apply()
    {
        SetActive(false);
        _callback(_selectedItem < 0 ? null : _items[_selectedItem]);
    }

    public void Close()
    {
        SetActive(false);
        _callback(null);
    }
}

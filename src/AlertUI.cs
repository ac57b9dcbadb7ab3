/*
 * Each frame the panel is shown exactly while MainController.AlertList has entries, and it
 * displays the head alert. Both buttons remove the head, so any next alert shows on the following
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the first alert of MainController.AlertList on its panel.
/// </summary>
internal class AlertUI : MonoBehaviour
{
    [SerializeField] private GameObject _panel;

    [SerializeField] private Text _title;

    [SerializeField] private Text _text;

    [SerializeField] private Button _firstButton;

    [SerializeField] private Button _closeButton;

    private void Update()
    {
        _panel.SetActive(MainController.AlertList.Count > 0);
        if (MainController.AlertList.Count > 0)
        {
            _title.text = MainController.AlertList[0].Title;
            _text.text = MainController.AlertList[0].Text;
        }
    }

    public void FirstButton()
    {
        // The alert is read first because Close removes index 0; its action runs only after the
        // panel is hidden.
        var alert = MainController.AlertList[0];
        Close();
        alert.FirstButtonAction();
    }

    public void Close()
    {
        MainController.AlertList.RemoveAt(0);
        _panel.SetActive(false);
    }
}

/*
 * Draws a bar whose fill is current/max, or 0 when max is 0, with a label of prefix, current/max
 * and an optional percent.
 */
using UnityEngine;
using UnityEngine.UI;

internal class ProgressBar : MonoBehaviour
{
    [SerializeField] private Image _fillImage;

    [SerializeField] private Text _valueText;

    public void SetNewValue(float max, float current, bool hideText, bool showPercent, string prefix = "")
    {
        _fillImage.fillAmount = max == 0 ? 0 : current / max;
        _valueText.gameObject.SetActive(!hideText);
        // Example: max 150 and current 100 with the percent on give a fill of about 0.667 and
        // '100/150 (66%)', because the int cast truncates.
        _valueText.text = prefix + current + "/" + max
                          + (showPercent ? " (" + (int) (_fillImage.fillAmount * 100) + "%)" : "");
    }

    public void SetBarColor(Color color)
    {
        _fillImage.color = color;
    }
}

/*
 * A plain Button subtype that FastUI passes to a tab as its title button.
 */
using UnityEngine.UI;

internal class TabTitleButton : Button
{
}

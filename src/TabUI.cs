/// <summary>
/// A tab of FastUI: its title button shows it and asks for a full redraw.
/// </summary>
internal abstract class TabUI : ViewUI
{
    public abstract FastUIType TabType { get; }

    public abstract void UpdateTab();

    public virtual void InitTab(TabTitleButton tabTitleButton)
    {
        tabTitleButton.onClick.AddListener(() =>
        {
            SetActive(true);
            NeedUpdate = true;
        });
    }
}

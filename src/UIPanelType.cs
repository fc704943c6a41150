/// <summary>
/// The game's panels. Each name is a panelTypeString in Resources/UIPanelType.json.
/// </summary>
public enum UIPanelType
{
    CoverPanel,
    OverPanel,
}

/// <summary>
/// Table settings and bet limits for one theme.
/// As iG23_ThemeInfo.
/// </summary>
public class iG04_ThemeInfo : iG23_ThemeInfo
{
}

/// <summary>
/// Skins of Chu; Regular is the default one.
/// </summary>
public enum ChuSkinName
{
	Regular,
	chu123,
}

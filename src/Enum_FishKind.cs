/// <summary>
/// A fish's kind in the path data: 2 carries the chain lightning, 3 the whirlwind.
/// </summary>
public enum Enum_FishKind
{
	kNormal = 0,
	kLightning = 2,
	kWind = 3,
}

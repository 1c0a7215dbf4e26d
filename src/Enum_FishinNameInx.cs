/// <summary>
/// Fish IDs by name: the three god-of-wealth fish that stay where they die.
/// </summary>
public enum Enum_FishinNameInx
{
	kSuperGod1 = 20,
	kSuperGod2 = 21,
	kSuperGod3 = 22,
}

/// <summary>
/// The way RatateObjControl turns its object: Normal turns it about its up axis (the animal
/// ring), Reversion backwards about its forward axis (the pointer).
/// </summary>
public enum RotateShowModal
{
	Normal,
	Reversion,
}

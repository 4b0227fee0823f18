/// <summary>
/// Two hull kinds, fixed to the values 0 and 1.
/// </summary>
public enum HullType {
	FastHull = 0,
	LegacyHull = 1
}

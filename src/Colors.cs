/// <summary>
/// The box and platform colours, in the order of HitPowerUp's sprite arrays.
/// </summary>
public enum Colors {
	BLUE,
	GREEN,
	PURPLE,
	WHITE,
	YELLOW
}

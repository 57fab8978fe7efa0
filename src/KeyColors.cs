/// <summary>
/// Enumerates the two key colours, RED and GREEEN, as written.
/// </summary>
public enum KeyColors {
	RED,
	GREEEN
}

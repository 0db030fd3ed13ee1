/// <summary>
/// Platform switch names for TRPlatform.getSwichState; a value's name is the switch's key.
/// </summary>
public enum SwichState {
	removead,
}

/// <summary>
/// The action reported with a popup event; TipsManager reports show and close.
/// </summary>
public enum EventKey {
	show = 0,
	click = 1,
	close = 2,
}

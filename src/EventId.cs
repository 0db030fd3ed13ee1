/// <summary>
/// Identifies the popup an analytics popup event refers to, such as the sign-in popup.
/// </summary>
public enum EventId {
	popup_signin = 0,
	popup_activity = 1,
}

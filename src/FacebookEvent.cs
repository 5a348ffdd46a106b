/// <summary>
/// Results and updates passed to FacebookManager callbacks and listeners, covering login, sent
/// requests and refreshed data.
/// </summary>
enum FacebookEvent {
	LOGIN_SUCCESSFUL,
	LOGIN_FAILED,
	LOGOUT,
	REQUEST_SENT_SUCCESSFUL,
	REQUEST_SENT_FAILED,
	REQUEST_SENT_CANCELED,
	ME_UPDATED,
	FRIENDS_UPDATED,
	REQUESTS_UPDATED
}

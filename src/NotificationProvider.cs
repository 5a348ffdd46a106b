/// <summary>
/// Local notifications service. Nothing asks it for anything, so it only starts and stops.
/// </summary>
internal class NotificationProvider : Provider {

	public void Start() {}

	public void Destroy() {}
}

/// <summary>
/// Lifecycle base for service interfaces here: Start and Destroy only.
/// </summary>
interface Provider {

	void Start();

	void Destroy();
}

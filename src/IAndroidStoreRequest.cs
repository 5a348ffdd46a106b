/// <summary>
/// Store request object; neither Execute nor Destroy returns a result.
/// </summary>
interface IAndroidStoreRequest {
	
	void Destroy();
	
	void Execute();
}

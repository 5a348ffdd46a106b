// The host example: does the engine's part for the game in src/ (filled in by the start issue).
static class Program {
	static int Main(string[] args) {
		return 0;
	}
}

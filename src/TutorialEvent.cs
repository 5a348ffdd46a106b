/// <summary>
/// Tutorial triggers: specific level loads, holding, cancelling or placing a piece, and reading a
/// message.
/// </summary>
enum TutorialEvent {
	LEVEL1_LOADED,
	LEVEL4_LOADED,
	LEVEL7_LOADED,
	PIECE_HOLD,
	PIECE_CANCEL,
	PIECE_PLACE,
	MESSAGE_READ
}

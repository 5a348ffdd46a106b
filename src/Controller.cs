/*
 * Turns mouse input into drag-and-drop of pieces. A press with nothing held raycasts from the
 * camera and picks up the Piece it hits. Each later frame pulls that piece toward the pointer, and
 * the release either places it on the board or sends it back. Init must supply the Board before a
 * release, since placement is checked through it. Tutorial, audio and UI listeners hear of each
 * pickup, placement and cancel, and a stall timer that each successful placement resets can log a
 * hinted move after idle time.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brataren.audio;

[AddComponentMenu("Scripts/Game/Game_Controller")]
class Controller : MonoBehaviour
{
    public Controller() { }

    private Piece holding;
    private Board board;

    private float lastCheckedStallTime;
    private readonly float stallTimeLimit = 15;

    public void Init(Board aBoard)
    {
        board = aBoard;
        lastCheckedStallTime = 0;
    }

    public void DropPieceIfHolding()
    {
        if(holding != null)
        {
            holding.Cancel();
            holding = null;
        }
    }

    public void OnApplicationPause(bool paused)
    {
        DropPieceIfHolding();
    }

    // Update is called once per frame
    void Update()
    {
        if (holding == null && Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            // Only colliders within 100 units of the camera count; a hit object without a Piece
            // leaves holding null, so nothing is picked up.
            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                holding = hit.transform.gameObject.GetComponent<Piece>();
                if (holding != null)
                {
                    holding.Hold();
                    Locator.GetTutorial().NotifyTutorial(TutorialEvent.PIECE_HOLD);
                    UICom.NotifyUI(GameEvent.PIECE_PICKED, null);
                }
            }
        }
        if (holding != null)
        {
            // z is flattened to 0 so the piece stays on the play plane whatever depth the camera
            // conversion returns.
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            holding.SetPosition(new Vector3(p.x, p.y, 0));
            if (Input.GetMouseButtonUp(0))
            {
                if (board.IsPlacementAvailable(holding))
                {
                    holding.Place();
                    Locator.GetTutorial().NotifyTutorial(TutorialEvent.PIECE_PLACE);
                	Locator.GetAudio().PlayEffect(Effect.SFX_MOVE_SUCCESS);
                    board.OnPiecePlaced();
                    resetLastStallTime();
                }
                else
                {
                    holding.Cancel();
                    Locator.GetTutorial().NotifyTutorial(TutorialEvent.PIECE_CANCEL);
                	Locator.GetAudio().PlayEffect(Effect.SFX_MOVE_FAIL);
                }
                UICom.NotifyUI(GameEvent.PIECE_RELEASED, null);
                // Cleared after either branch, so the next press can pick up again.
                holding = null;
            }
        }
    }

    private void handleStallingCheck()
    {
        // With the 15 second limit, the hint fires on the first call after more than 15 s of
        // accumulated frame time; tray slots 0 to 2 are tried in order and only the first slot
        // with a free position is logged.
        if (lastCheckedStallTime > stallTimeLimit)
        {
            //offer hint
            for (int i = 0; i < 3; ++i)
            {
                List<GridBlock> availablePositions = board.GetPieceTray().GetAvailableGridBlocks(i, board.GetGrid());
                if (availablePositions.Count > 0)
                {
                    GridBlock p = availablePositions[Random.Range(0, availablePositions.Count)];
                    Debug.Log("Offer Move: Piece" + i + "x:" + p.GetX() + " y:" + p.GetY());
                    break;
                }
            }
            resetLastStallTime();
        }
        lastCheckedStallTime += Time.deltaTime;

    }


    private void resetLastStallTime()
    {
        lastCheckedStallTime = 0;
    }
}

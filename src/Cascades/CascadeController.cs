/*
 * Listens for DESTROY_LINE events and, when more than one string of blocks was destroyed together,
 * turns them into follow-up spells on the board. The event's strings and origins lists go to a new
 * CascadeProcessor, which is processed against the board and then stepped through. Each step gives
 * a position and a spell, which are placed with the final argument false.
 */
using System;
using System.Collections.Generic;
using Blocks;
using static MessageBus;


namespace Cascades {
class CascadeController : Subscriber {
        private Block lastBlockPlaced;
        private Board board;

        public CascadeController(Board board, MessageBus bus) {
            this.board = board;
            bus.Subscribe(Topic.DESTROY_LINE, this);
        }

        public void OnEvent(Event anEvent) {
            // A single destroyed string, or none, produces no cascade.
            if (cascadeWorthy((List<List<GridBlock>>)anEvent.data["strings"]))
            {
                processLineDestroy((List<List<GridBlock>>)anEvent.data["strings"], (List<GridBlock>)anEvent.data["origins"]);
            }
        }

        private void processLineDestroy(List<List<GridBlock>> strings, List<GridBlock> origins) {
            CascadeProcessor cascadeProcessor = new CascadeProcessor(strings, origins);
            cascadeProcessor.Process(board);

            // Process is called once before this loop; each pass reads the position and spell of
            // one step until Next returns false.
            while (cascadeProcessor.Next()) {
                int x = cascadeProcessor.GetX();
                int y = cascadeProcessor.GetY();
                SpellType spell = cascadeProcessor.GetSpell();

                board.PlaceSpell(spell, x, y, false);
            }
        }

        private bool cascadeWorthy(List<List<GridBlock>> blockStrings) {
            return blockStrings.Count > 1;
        }
    }
}

/*
 * Turns runs of blocks into queued spells for a board. Process makes one line per run (vertical
 * when its first and last blocks share an X, otherwise horizontal) and gives each line the origin
 * blocks in its column or row as triggers. It folds the lines into cascade events and queues a
 * spell for each event of two or more lines, at one of its trigger blocks picked at random.
 * Results are read afterwards through Next, GetX, GetY and GetSpell, which share one cursor over
 * three parallel queues.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cascades
{
  class CascadeProcessor
  {
    /// <summary>
    /// Each inner list is one run of blocks; only its first and last blocks are read, to get the
    /// direction and index.
    /// </summary>
    private List<List<GridBlock>> strings;
    private List<GridBlock> origins;

    /// <summary>
    /// Entry i of xQueue, yQueue and spellQueue together describe one queued spell; queueEvent adds
    /// to all three at once, so they stay the same length.
    /// </summary>
    private List<int> xQueue = new List<int>();
    private List<int> yQueue = new List<int>();
    private List<SpellType> spellQueue = new List<SpellType>();

    /// <summary>
    /// -1 means before the first entry, so Next must be called once before GetX, GetY or GetSpell.
    /// </summary>
    private int index = -1;

    public CascadeProcessor(List<List<GridBlock>> strings, List<GridBlock> origins)
    {
      this.strings = strings;
      this.origins = origins;
    }

    /// <summary>
    /// Calling Process again appends to the same queues and leaves the cursor where it is.
    /// </summary>
    public void Process(Board aBoard)
    {
      List<CascadingLine> cascadeObjects = getCascadingLines();
      List<CascadeEvent> events = getEvents(cascadeObjects);
      if (events.Count > 1)
      {
        mergeEvents(events);
      }
      queueEvents(events, aBoard);
    }

    /// <summary>
    /// Collapses events pairwise until one remains, always merging the next distinct event into the
    /// first. Example: with A, B, C, pass 1 only picks (A,B); pass 2 merges B into A and picks
    /// (A,C); pass 3 merges C into A, finds no pair and ends the loop.
    /// </summary>
    private void mergeEvents(List<CascadeEvent> events)
    {
      List<CascadeEvent[]> merges = new List<CascadeEvent[]>();
      do
      {
        foreach (CascadeEvent[] eventsToMerge in merges)
        {
          collapseOnFirst(eventsToMerge[0], eventsToMerge[1]);
          events.Remove(eventsToMerge[1]);
        }
        merges = new List<CascadeEvent[]>();
        // One pair is taken per pass and applied at the top of the next pass, because the events
        // list cannot be changed while it is being enumerated here.
        bool break_outer = false;
        foreach (CascadeEvent event1 in events)
        {
          foreach (CascadeEvent event2 in events)
          {
            if (event1 != event2)
            {
              CascadeEvent[] ce = new CascadeEvent[2];
              ce[0] = event1;
              ce[1] = event2;
              merges.Add(ce);
              break_outer = true;
              break;
            }
          }
          if (break_outer)
          {
            break;
          }
        }
      } while (merges.Count > 0);
    }

    private bool isAdjacent(CascadeEvent event1, CascadeEvent event2)
    {
      foreach (GridBlock block1 in event1.triggers)
      {
        foreach (GridBlock block2 in event2.triggers)
        {
          if (isAdjacent(block1, block2))
          {
            return true;
          }
        }
      }
      return false;
    }

    private void collapseOnFirst(CascadeEvent event1, CascadeEvent event2)
    {
      if (event1.direction != event2.direction)
      {
        event1.direction = Direction.CROSS;
      }
      Debug.Log("1width: "+event1.width);
      Debug.Log("2width: "+event2.width);
      Debug.Log("1height: "+event1.height);
      Debug.Log("2height: "+event2.height);
      Debug.Log("--------------------------");
      event1.width            += event2.width;
      event1.height           += event2.height;

      foreach (GridBlock block in event2.triggers)
      {
        if (!event1.triggers.Contains(block))
        {
          event1.triggers.Add(block);
        }
      }
      event1.x.AddRange(event2.x);
      event1.y.AddRange(event2.y);
    }

    private List<CascadeEvent> getEvents(List<CascadingLine> lines)
    {
      List<CascadeEvent> events = new List<CascadeEvent>();

      foreach (CascadingLine line in lines)
      {
        appendLineToEvents(line, events);
      }

      return events;
    }

    /// <summary>
    /// A new event is made only when the list is empty; otherwise the line is added to every
    /// existing event. Since getEvents starts from an empty list, the first line creates the event
    /// and each later line joins it, so three lines give one event with lineCount 3.
    /// </summary>
    private void appendLineToEvents(CascadingLine line, List<CascadeEvent> events)
    {
      bool eventCreated = true;
      foreach (CascadeEvent aEvent in events)
      {
        addLineToEvent(line, aEvent);
        eventCreated = false;
      }
      if (eventCreated)
      {
        events.Add(getEventFromLine(line));
      }
    }

    private bool isAdjacent(GridBlock block1, GridBlock block2)
    {
      // Same column with Y differing by at most one, or same row with X differing by at most one.
      // A block counts as adjacent to itself and diagonals do not count: (2,3) and (2,4) match,
      // (2,3) and (3,4) do not.
      return block1.GetX() == block2.GetX() &&      (block1.GetY() == block2.GetY() -1 || block1.GetY() == block2.GetY() || block1.GetY() == block2.GetY() + 1)   ||
             block1.GetY() == block2.GetY() &&      (block1.GetX() == block2.GetX() -1 || block1.GetX() == block2.GetX() || block1.GetX() == block2.GetX() + 1);
    }

    private CascadeEvent getEventFromLine(CascadingLine line)
    {
      CascadeEvent aEvent = new CascadeEvent();
      aEvent.x = new List<int>();
      aEvent.y = new List<int>();
      aEvent.triggers = new List<GridBlock>();
      aEvent.lineCount = 1;
      if (line.direction == Direction.VERTICAL)
      {
        aEvent.width++;
        aEvent.x.Add(line.index);
      }
      else
      {
        aEvent.height++;
        aEvent.y.Add(line.index);
      }
      aEvent.triggers.AddRange(line.trigger);
      aEvent.direction = line.direction;
      return aEvent;
    }

    private void addLineToEvent(CascadingLine line, CascadeEvent anEvent)
    {
      if (line.direction == Direction.VERTICAL)
      {
        anEvent.width++;
        anEvent.x.Add(line.index);
      }
      else
      {
        anEvent.height++;
        anEvent.y.Add(line.index);
      }
      anEvent.lineCount++;
      foreach (GridBlock block in line.trigger)
      {
        if (!anEvent.triggers.Contains(block))
        {
          anEvent.triggers.Add(block);
        }
      }

      if (anEvent.direction != line.direction)
      {
        anEvent.direction = Direction.CROSS;
      }
    }

    private void queueEvents(List<CascadeEvent> events, Board aBoard)
    {
      foreach (CascadeEvent aEvent in events)
      {
        queueEvent(aEvent, aBoard);
      }
    }

    private void queueEvent(CascadeEvent anEvent, Board aBoard)
    {
      SpellType aSpell = getSpellType(anEvent);
      if (aSpell != SpellType.NONE)
      {
        GridBlock block = getRandomPosition(anEvent.triggers);
        xQueue.Add(block.GetX());
        yQueue.Add(block.GetY());
        spellQueue.Add(aSpell);
      }
    }

    private SpellType getSpellType(CascadeEvent anEvent)
    {
      int lines = anEvent.lineCount;
      if (lines == 2)
      {
        return SpellType.PLACE_BOMB_2;
      }
      else if (lines == 3)
      {
        return SpellType.PLACE_BOMB_3;
      }
      else if (lines == 4)
      {
        return SpellType.PLACE_BOMB_4;
      }
      if (lines == 5)
      {
        return SpellType.PLACE_BOMB_5;
      }
      else if (lines >= 6)
      {
        return SpellType.PLACE_BOMB_6;
      }
      return SpellType.NONE;
    }

    private GridBlock getRandomPosition(List<GridBlock> blocks)
    {
      return blocks[Random.Range(0,blocks.Count)];
    }

    private List<CascadingLine> getCascadingLines()
    {
      List<CascadingLine> lines = new List<CascadingLine>();

      foreach (List<GridBlock> lineString in strings)
      {
        lines.Add(getCascadingLine(lineString, origins));
      }

      return lines;
    }

    /// <summary>
    /// A vertical line's index is the X of its first block, and its triggers are the origins with
    /// that X; a horizontal line uses Y instead. For example, blocks (2,0) to (2,4) give VERTICAL,
    /// index 2.
    /// </summary>
    private CascadingLine getCascadingLine(List<GridBlock> lineString, List<GridBlock> origins)
    {
      CascadingLine line = new CascadingLine();
      line.direction = getDirection(lineString);
      line.trigger = new List<GridBlock>();

      if (line.direction == Direction.VERTICAL)
      {
        line.index = lineString[0].GetX();
        foreach (GridBlock origin in origins)
        {
          if (origin.GetX() == line.index)
          {
            line.trigger.Add(origin);
          }
        }
      } else {
        line.index = lineString[0].GetY();
        foreach (GridBlock origin in origins)
        {
          if (origin.GetY() == line.index)
          {
            line.trigger.Add(origin);
          }
        }
      }

      return line;
    }

    private Direction getDirection(List<GridBlock> line)
    {
      // Needs at least one block. A single-block run has equal ends and so reads as VERTICAL.
      GridBlock start = line[0];
      GridBlock end = line[line.Count - 1];

      return start.GetX() == end.GetX() ? Direction.VERTICAL : Direction.HORIZONTAL;
    }

    private class CascadingLine
    {
      public Direction direction;
      public int index;
      public List<GridBlock> trigger;
    }

    private class CascadeEvent
    {
      public int width;
      public int height;
      public int lineCount;
      public Direction direction;
      public List<int> x;
      public List<int> y;
      public List<GridBlock> triggers;
    }

    public bool Next()
    {
      index++;
      return index < xQueue.Count;
    }

    public int GetX()
    {
      return xQueue[index];
    }

    public int GetY()
    {
      return yQueue[index];
    }

    public SpellType GetSpell()
    {
      return spellQueue[index];
    }

    private enum Direction {VERTICAL, HORIZONTAL, CROSS}
  }
}

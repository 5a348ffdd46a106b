/*
 * Builds spells from a SpellType and queues them, then runs the whole queue as a timed cascade.
 * Init must supply the grid and board first, because every spell is initialized with them in
 * PlaceSpell; ExecuteSpells empties the queue at once and reports how long the cascade will take.
 */
using com.brataren.audio;
using static MessageBus;
using System.Collections.Generic;
using UnityEngine;

public class SpellController : MonoBehaviour {

    private const float SPELL_EXECUTION_TIME = 0.36f;
    private Board board;
    /// <summary>
    /// Shared with every spell created here; spells read cells from it when they execute.
    /// </summary>
    private GridBlock[][] grid;

    private readonly List<Spell> spellQueue = new List<Spell>();


    public void Init(GridBlock[][] aGrid, Board aBoard) {
        grid = aGrid;
        board = aBoard;
    }

    /// <summary>
    /// Each type maps to one spell with fixed settings; the numbers given to PlaceBlock are keys
    /// into the block dictionary it reads from, and any unlisted type throws.
    /// </summary>
    public void PlaceSpell(SpellType type, int x, int y) {
        Spell newSpell;

        switch (type) {
            case SpellType.PLACE_AREA_BOMB:
                newSpell = new PlaceBlock(100);
                break;
            case SpellType.PLACE_HORIZONTAL_BOMB:
                newSpell = new PlaceBlock(101);
                break;
            case SpellType.PLACE_VERTICAL_BOMB:
                newSpell = new PlaceBlock(102);
                break;
            case SpellType.PLACE_CROSS_BOMB:
                newSpell = new PlaceBlock(103);
                break;
            case SpellType.PLACE_SPREAD_BOMB:
                newSpell = new PlaceBlock(104);
                break;
            case SpellType.PLACE_NUKE:
                newSpell = new PlaceBlock(105);
                break;
            case SpellType.CLEAR_AREA:
                newSpell = new Area(3);
                break;
            case SpellType.CLEAR_HORIZONTAL:
                newSpell = new Horizontal(1);
                break;
            case SpellType.CLEAR_VERTICAL:
                newSpell = new Vertical(1);
                break;
            case SpellType.CLEAR_CROSS:
                newSpell = new Cross(1);
                break;
            case SpellType.NUKE:
                newSpell = new Nuke();
                break;
            case SpellType.SPREAD_BOMBS:
                newSpell = new SpreadBombs();
                break;
            case SpellType.EXPLODE:
                newSpell = new Explode();
                break;
            case SpellType.HIT_SINGLE:
                newSpell = new HitSingle();
                break;
            case SpellType.PLACE_BOMB_2:
                newSpell = new PlaceRandomBomb(1);
                break;
            case SpellType.PLACE_BOMB_3:
                newSpell = new PlaceRandomBomb(3);
                break;
            case SpellType.PLACE_BOMB_4:
                newSpell = new PlaceRandomBomb(5);
                break;
            case SpellType.PLACE_BOMB_5:
                newSpell = new PlaceRandomBomb(6);
                break;
            case SpellType.PLACE_BOMB_6:
                newSpell = new PlaceRandomBomb(8);
                break;
            default:
                throw new System.Exception("Spell not implemented.");
        }

        // The spell gets the controller, board, grid and target cell before it is queued.
        newSpell.Init(this, board, grid, x, y);
        addSpell(newSpell);
    }

    private void addSpell(Spell spell) {
        spellQueue.Add(spell);
    }

    public float ExecuteSpells() {
        int counter = 0;

        // Iterates a copy because RemoveSpell changes spellQueue inside the loop, which would
        // break enumeration of the list itself.
        List<Spell> spells = new List<Spell>();
        foreach (Spell spell in spellQueue) {
            spells.Add(spell);
        }

        foreach (Spell spell in spells) {
            Spell tempSpell = spell;
            // Spells fire 0.36 s apart in queue order: three spells run at 0, 0.36 and 0.72 s and
            // the method returns 1.08.
            LeanTween.delayedCall(counter++ * SPELL_EXECUTION_TIME, () => {
                tempSpell.Execute();
            });
            // Removal happens now, not when the spell fires, so HasPending is false as soon as
            // this returns even though spells are still waiting.
            RemoveSpell(spell);
        }
        return counter * SPELL_EXECUTION_TIME;
    }

    public void RemoveSpell(Spell spell) {
        spellQueue.Remove(spell);
    }

    public bool HasPending() {
        return spellQueue.Count > 0;
    }
}

/*
 * Supplies piece layouts one draw at a time: a scripted piece id is used when the draw number has
 * one, otherwise an id is picked by weight, and that id's layout is returned from the piece map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PieceGenerator {

    private Dictionary<int, Blocks.Data[][]> pieceMap;
    private Dictionary<int, int> pieceSeq;
    private Dictionary<int, int> pieceWeights;

    private int index = 0;
    private int totalWeight = 0;

    public PieceGenerator(Dictionary<int, Blocks.Data[][]> pieceMap, 
                           Dictionary<int, int> pieceWeights, 
                           Dictionary<int, int> pieceSeq) {
        this.pieceMap = pieceMap;
        this.pieceSeq = pieceSeq;
        this.pieceWeights = pieceWeights;

        foreach (KeyValuePair<int, int> entry in pieceWeights) {
            totalWeight += entry.Value;
        }
    }

    public Blocks.Data[][] GeneratePiece() {
        // Draw numbers start at 0 and index advances on every call, so the script's keys are
        // zero-based draw counts.
        int piece = pieceSeq.ContainsKey(index) ? pieceSeq[index] : getWeightedRandom();

        index++;
        return pieceMap[piece];
    }

    private int getWeightedRandom() {
        // Walks the entries subtracting weights; with weights {1:3, 2:1} enumerated in that order,
        // totalWeight is 4, rolls 0-2 return 1 and roll 3 returns 2.
        int randIndex = UnityEngine.Random.Range(0, totalWeight);

        foreach (KeyValuePair<int, int> entry in pieceWeights) {
            if (randIndex < entry.Value) {
                return entry.Key;
            }
            randIndex -= entry.Value;
        }
        throw new Exception("Weighted random screwed up.");
    }

    private int getRandom() {
        List<int> keys = new List<int>(pieceMap.Keys);
        return keys[UnityEngine.Random.Range(0, pieceMap.Keys.Count)];
    }
}

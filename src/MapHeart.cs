/*
 * Component that carries one public integer, sequenceID, serialized with its object.
 */
using UnityEngine;

public class MapHeart : MonoBehaviour {

    public int sequenceID;

    void Start() {
    }

    void Update() {
    }
}

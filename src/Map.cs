/*
 * Marks a map segment object with a serialized map type value.
 */
using UnityEngine;

public class Map : MonoBehaviour {
    public EMAPTYPE mapType;

    private void OnCollisionEnter2D(Collision2D col) {
        
    }
}

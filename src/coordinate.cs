/*
 * Stores a pair of integers, x and y, on a GameObject.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class coordinate : MonoBehaviour {

    public int x;
    public int y;
}

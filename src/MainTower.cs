/*
 * Declares the main tower as a BaseTower subclass with no behaviour of its own.
 */
using UnityEngine;

public class MainTower : BaseTower {
	public MainTower () {	}
}

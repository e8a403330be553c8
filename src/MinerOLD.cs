/*
 * Declares a Support subclass that has no members beyond an empty constructor.
 */
using UnityEngine;

public class MinerOLD : Support {
	public MinerOLD () { }
}

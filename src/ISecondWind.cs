/*
 * Second-wind effect, run through a single argument-less Execute call.
 */
using UnityEngine;

public interface ISecondWind {

	void Execute();
}

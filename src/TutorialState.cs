/*
 * Tutorial state: Initialize hands it a step function, and OnEvent feeds it TutorialEvent values.
 */
using System;

interface TutorialState {

	void Initialize(Action<Step> stepFunction);

	void OnEvent(TutorialEvent anEvent);

}

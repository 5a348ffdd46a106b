/*
 * Tutorial provider that is fed TutorialEvent notices; its step listeners receive Step values.
 */
using System;

interface Tutorial : Provider {

	void NotifyTutorial(TutorialEvent anEvent);

	void AddStepListener(Action<Step> callback);
	
	void RemoveStepListener(Action<Step> callback);

}

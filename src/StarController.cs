/*
 * Turns scores into a star count. It copies the thresholds and subscribes to SCORE_UPDATE. On each
 * score it publishes STAR_UPDATE with the count, the number of thresholds and the thresholds
 * themselves. The constructor publishes an initial update for score 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

class StarController : MessageBus.Subscriber {
	int[] starMarks;
	MessageBus bus;
	
	int lastStarCount = 0;
	
	public StarController(List<int> starMarks, MessageBus bus) 
	{
		this.bus = bus;
		this.bus.Subscribe(MessageBus.Topic.SCORE_UPDATE, this);
		this.starMarks = new int[starMarks.Count];
		for(int i = 0; i < starMarks.Count; i++) {
			this.starMarks[i] = starMarks[i];
		}
		
		checkStars(0);
	}
	
	public int GetStars()
	{
		return lastStarCount;
	}
	
	/// <summary>
	/// The star count is the highest index whose threshold is reached, plus one. For example, marks
	/// 100, 200 and 300 with score 250 give 2 stars, and a threshold of 0 awards a star at the
	/// start.
	/// </summary>
	private void checkStars(int score)
	{
		lastStarCount = 0;
		for(int i = 0; i < starMarks.Length; ++i) {
			if(score >= starMarks[i]) {
				lastStarCount = i+1;
			}
		}
		
		IDictionary<string, object> d = new Dictionary<string, object>() 
			{
				{ "star", lastStarCount },
				{ "total", starMarks.Length},
                { "stars", starMarks}
			};
		
		bus.Publish(new MessageBus.Event(MessageBus.Topic.STAR_UPDATE, this, d));
	}
	
	public void OnEvent(MessageBus.Event anEvent) {
		// Expects an int under the score key.
		checkStars((int)anEvent.data["score"]);
	}
}

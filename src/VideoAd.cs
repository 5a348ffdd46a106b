/*
 * Video ad provider: checks availability per ad type and plays an ad with a callback.
 */
using System;

interface VideoAd : Provider {

	bool IsVideoAdAvailable(VideoAdType type);

	void PlayVideoAd(VideoAdType type, Action callback);
}

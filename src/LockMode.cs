/// <summary>
/// How a locked shop entry opens: bought for coins or unlocked by a rewarded video.
/// </summary>
public enum LockMode { Money, Ads }

using System.Collections.Generic;
using Messages.reward;

/// <summary>
/// Called once a region's exploration rewards are claimed: the region's own rewards, then each
/// node's.
/// </summary>
public delegate void ExploreRewardsCallback(RxReward_RewardDefinition rewards, List<RxReward_RewardDefinition> nodeRewards);

using UnityEngine;

/// <summary>
/// The colour of a star rank: LowRank for heroes without an ascended form (bronze), Normal for
/// heroes that can ascend (silver), HighRank for ascended heroes (gold).
/// </summary>
public enum StarRankWidgetColor
{
	Normal,
	LowRank,
	HighRank
}

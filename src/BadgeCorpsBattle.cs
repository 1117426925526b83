/*
 * Pairs a corps battle index with its last seen status byte, for badge comparison.
 */
using UnityEngine;

public class BadgeCorpsBattle
{
	public long mCorpBattleIdx;
	public byte mStatus;
}

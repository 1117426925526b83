/*
 * Keeps an array of mission entry components, set in the Inspector, for the guild mission panel.
 */
using UnityEngine;

public class UIGuildMissionDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UIGuildMissionDataDetailInfo[] missions;

	private void OnDestroy()
	{
		if (missions != null)
		{
			for (int i = 0; i < missions.Length; i++)
			{
				missions[i] = null;
			}
		}
		missions = null;
	}

	public void Init()
	{
	}
}

/*
 * Scroll row text, e.g. Init("Key", 3) shows "Key X 3".
 */
using UnityEngine;

public class UIArenaSeasonResultSimpleInfo : UIScrollListBase 
{
	public UILabel contentLabel;
	
	void OnDestroy()
	{
		contentLabel = null;	
	}

	public void Init(string name, int count)
	{
		contentLabel.text = name + " X " + count; 
	}
}

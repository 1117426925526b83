/*
 * Plain data holder for one chat entry: text, sender name and id, item id and a list of Vector2
 * values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatDetailInfo
{
	public string Content = string.Empty;
	public List<Vector2> ListPosNumber = new List<Vector2>();
	public string UserName = string.Empty;
	public long UserIdx;
	public int ItemID;
}

/*
 * Shows a VIP level's two emblem sprites and its name and description text. A null VIPData hides
 * all four widgets and leaves their old content as it was.
 */
using UnityEngine;

public class UIVIPLevelSimpleInfo : UIScrollListBase 
{
	[SerializeField] private UISprite _sprEmblem;
	[SerializeField] private UISprite _sprEmblemNum;
	[SerializeField] private UILabel _lblVIPName;
	[SerializeField] private UILabel _lblVIPDesc;

	public void Init (VIPData vipData)
	{
		_sprEmblem.gameObject.SetActive(vipData != null );
		_sprEmblemNum.gameObject.SetActive( vipData != null );
		_lblVIPName.gameObject.SetActive( vipData != null );
		_lblVIPDesc.gameObject.SetActive( vipData != null );

		if (null == vipData)
			return;

		_sprEmblem.spriteName = vipData.ResourceName1;
		_sprEmblemNum.spriteName = vipData.ResourceName2;
		// The name and the description are looked up by the same StringIndex.
		_lblVIPName.text = Singleton<DataMgr>.Inst.GetStringNameData(vipData.StringIndex);
		_lblVIPDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(vipData.StringIndex);
	}
}

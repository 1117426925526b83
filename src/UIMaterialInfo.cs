/*
 * Row for one required material: its sprite, localized name, and held/needed count colored by
 * whether enough are held. An unknown material id logs an error and blanks the row.
 */
using UnityEngine;

public class UIMaterialInfo : MonoBehaviour 
{
	[SerializeField]
	private UISprite _materialItemImg;
	[SerializeField]
	private UILabel _materialItemName;
	[SerializeField]
	private UILabel _materialItemCount;		

	public void Init(int materialIndex, int needCount, int count)
	{
		MaterialItemData matData = Singleton<DataMgr>.Inst.GetMaterialItemData(materialIndex);
		if( matData == null )
		{
			Debug.LogError("##[Warning] Material item data is null : " + materialIndex);
			InitAsEmpty();
			return;
		}
		_materialItemImg.spriteName = matData.ResourceName;
		_materialItemName.text = Singleton<DataMgr>.Inst.GetStringNameData(matData.StringIndex);
		
		// Uses NGUI color tags: held >= needed is green, otherwise red. For example, 3 held of 5
		// needed shows a red "3/5".
		if(count >= needCount)
			_materialItemCount.text = Text.Str("[00FF00]",count,"[-]/",needCount);
		else
			_materialItemCount.text = Text.Str("[FF0000]",count,"[-]/",needCount);
	}

	public void InitAsEmpty()
	{            
		_materialItemImg.spriteName = string.Empty;
		_materialItemName.text = string.Empty;
		_materialItemCount.text = string.Empty;
	}
}

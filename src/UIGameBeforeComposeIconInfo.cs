/*
 * Shows a star-grade frame and a part placeholder icon for a compose slot, with sprite names built
 * from the grade and the part's enum value plus one.
 */
using UnityEngine;

public class UIGameBeforeComposeIconInfo : MonoBehaviour
{
	#region serialize SF
	[SerializeField] private UISprite _sprStarGrade = null;
	[SerializeField] private UISprite _sprSlotIcon = null;
	#endregion

	#region function
	public void Init(int starGrade, MINORPARTS partsType)
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon", Text.Str("icon_bg_", starGrade), ref _sprStarGrade);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", Text.Str("icon_item_0", (int)partsType + 1), ref _sprSlotIcon);
	}
	#endregion
}

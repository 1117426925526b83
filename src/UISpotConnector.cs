/////////////////////////////////////////////////////////////////////////////////
/// 스팟 연결 이펙트
/////////////////////////////////////////////////////////////////////////////////

using galrarex;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
/// class UISpotConnector
/////////////////////////////////////////////////////////////////////////////////
public class UISpotConnector : MonoBehaviour 
{
	//--------------------
	// Inspector 등록
	//--------------------
	[SerializeField]	private	Transform[]		_spot				= null;
	[SerializeField]	private	UISprite		_ConnectorSprite	= null;
	
	/// <summary>
	/// Editor context-menu action: for N spots it adds N-1 copies of _ConnectorSprite as children,
	/// each placed at one spot and stretched toward the next, with depths starting at 200.
	/// </summary>
	[ContextMenu("Execute")]
	private void Execute()
	{
		for( int i = 0; i < _spot.Length - 1; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject, _ConnectorSprite.gameObject);
			obj.name = string.Format("Sprite_SpotConnector_{0}", i + 1);
			UISprite sprite = obj.GetComponent<UISprite>();
			sprite.depth = i + 200;
			float distance = Vector3.Distance(_spot[i].localPosition, _spot[i + 1].localPosition);
			// The local distance is divided by the copy's y scale, so a scaled sprite still spans
			// the whole gap.
			sprite.height = (int)(distance / obj.transform.localScale.y);
			obj.transform.position = _spot[i].position;
			Vector3 angle = _spot[i + 1].localPosition - _spot[i].localPosition;
			// Vector3.Angle is unsigned, so the x comparison picks the turn direction; for
			// example, a next spot up and to the right at 45° is reached by turning 45° about
			// Vector3.back.
			float ang = Vector3.Angle(angle, Vector3.up);
			if(_spot[i].localPosition.x < _spot[i + 1].localPosition.x)
				obj.transform.localEulerAngles = Vector3.back * ang;
			else 
				obj.transform.localEulerAngles = Vector3.forward * ang;
		
		}
	
	}

}

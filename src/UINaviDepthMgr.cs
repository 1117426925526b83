/////////////////////////////////////////////////////////////////////////////////
/// Navigation etc를 UIFieldMap으로 이동하면서 UINaviObj의 depth문제로 추가
/// UIFieldMap은 depth가 1000부터 시작
/// Spot과 Quest는 1000 턴을 사용하는 특징 때문에 각 depth에서 아래로 5이상 떨어진 depth에 그려질 수 있도록 Term을 5로 둠
/////////////////////////////////////////////////////////////////////////////////

using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
/// Sigleton 처리
/////////////////////////////////////////////////////////////////////////////////
public class UINaviDepthMgr : MonoBehaviourSingleton<UINaviDepthMgr> 
{
		/// <summary>
		/// Depth counts down from 1000 by 5 per call, e.g. 995, 990, 985. This leaves a gap of 5
		/// for spot and quest sprites drawn under each object.
		/// </summary>
		int _curDepth;
		int _startDepth = 1000;
		int _term = 5;
	
		public void Initialize()
		{
			// Must be called before a fresh layout, or depths keep falling from where the last
			// layout left off.
			_curDepth = _startDepth;
		}

		public int GetDepth()
		{
			_curDepth -= _term;
			return _curDepth;
		}

}

public class UINaviObj : MonoBehaviour
{
}

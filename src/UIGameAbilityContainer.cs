/*
 * Shows up to three stacked lists of ability rows (main, sub and an optional option list) in NGUI
 * grids. Init hides every row and resets the working grid positions. Each Set method activates and
 * fills the row at an index and ignores out-of-range indices. Sort repositions each grid, then
 * shifts the lower grids by the height of the slots missing from the grids above. Call Init before
 * each refill, because Sort adds its offsets onto the working positions.
 */
using UnityEngine;

public class UIGameAbilityContainer : MonoBehaviour 
{
	[SerializeField]UIGrid _gridMain;
	[SerializeField]UIGameAbilitySimpleInfo[] _mainAbil;

	[SerializeField]UIGrid _gridSub;
	[SerializeField]UIGameAbilitySimpleInfo[] _subAbil;

	[SerializeField]UIGrid _gridOption;
	[SerializeField]UIGameAbilitySimpleInfo[] _optionAbil;

	/// <summary>
	/// Positions captured on Awake; Init copies them into the working fields below.
	/// </summary>
	Vector3 _originLocalPosMain = Vector3.zero;
	Vector3 _originLocalPosSub = Vector3.zero;
	Vector3 _originLocalPosOption = Vector3.zero;

	/// <summary>
	/// Working positions that Sort offsets. Without Init between Sort calls, the offsets add up.
	/// </summary>
	Vector3 _localPosMain = Vector3.zero;
	Vector3 _localPosSub = Vector3.zero;
	Vector3 _localPosOption = Vector3.zero;

	void Awake()
	{
		_originLocalPosMain = _gridMain.transform.localPosition;
		_originLocalPosSub  = _gridSub.transform.localPosition;

		// The option grid may be absent, and Sort checks for it too.
		if (_gridOption != null)
			_originLocalPosOption = _gridOption.transform.localPosition;
	}

	public void Init()
	{
		_localPosMain = _originLocalPosMain;
		_localPosSub  = _originLocalPosSub;
		_localPosOption = _originLocalPosOption;
		
		for(int i = 0; i < _mainAbil.Length; ++i)
			_mainAbil[i].gameObject.SetActive(false);

		for(int i = 0; i < _subAbil.Length; ++i)
			_subAbil[i].gameObject.SetActive(false);

		for(int i = 0; i < _optionAbil.Length; ++i)
			_optionAbil[i].gameObject.SetActive(false);
	}

	public void SetMainAbility(int index, ABILITY abil, float value, bool good)
	{
		// Out-of-range indices are ignored silently, as in every Set method here.
		if (index < 0 || index >= _mainAbil.Length)
			return;
		
		_mainAbil[index].gameObject.SetActive(true);
		_mainAbil[index].InitMain(abil, value, good);
	}

	public void SetMainAbility(int index, ABILITY abil, float value, bool good, float nextValue, bool goodNext)
	{
		if (index < 0 || index >= _mainAbil.Length)
			return;
		
		_mainAbil[index].gameObject.SetActive(true);
		_mainAbil[index].InitMainWithComparison(abil, value, good, nextValue, goodNext);
	}

	public void SetMainAbility(int index, ABILITY abil, float value, Color color, float nextValue, Color colorNext)
	{
		if (index < 0 || index >= _mainAbil.Length)
			return;
		
		_mainAbil[index].gameObject.SetActive(true);
		// The single color is passed for both current-value color arguments, followed by
		// colorNext.
		_mainAbil[index].InitWithComparison(abil, value, nextValue, color, color, colorNext);
	}

	public void SetFixedSubAbility(int index, ABILITY abil, float value, bool good)
	{
		if (index < 0 || index >= _subAbil.Length)
			return;

		_subAbil[index].gameObject.SetActive(true);
		_subAbil[index].InitFixedSubAbil(abil, value, good);
	}

	public void SetFixedSubAbility(int index, ABILITY abil, float value, bool good, float nextValue, bool goodNext)
	{
		if (index < 0 || index >= _subAbil.Length)
			return;
		
		_subAbil[index].gameObject.SetActive(true);
		_subAbil[index].InitFixedSubAbilWithComparison(abil, value, good, nextValue, goodNext);
	}

	public void SetRandomSubAbility(int index, ABILITY abil, float value, bool good)
	{
		if (index < 0 || index >= _subAbil.Length)
			return;
		
		_subAbil[index].gameObject.SetActive(true);
		_subAbil[index].InitRandomSubAbil(abil, value, good);
	}

	public void SetRandomSubAbility(int index, ABILITY abil, float value, bool good, float nextValue, bool goodNext)
	{
		if (index < 0 || index >= _subAbil.Length)
			return;
		
		_subAbil[index].gameObject.SetActive(true);
		_subAbil[index].InitRandomSubAbilWithComparison(abil, value, good, nextValue, goodNext);
	}

	public void SetSubAbility(int index, ABILITY abil, float value, Color color, float nextValue, Color colorNext)
	{
		if (index < 0 || index >= _subAbil.Length)
			return;
		
		_subAbil[index].gameObject.SetActive(true);
		_subAbil[index].InitWithComparison(abil, value, nextValue, color, color, colorNext);
	}

	public void SetOptionAbility(int index, ABILITY abil, float value, Color color)
	{
		if (index < 0 || index >= _optionAbil.Length)
			return;
		
		_optionAbil[index].gameObject.SetActive(true);
		_optionAbil[index].Init(abil, value, color, color);
	}

	public void Sort()
	{
		_gridMain.Reposition();
		_gridSub.Reposition();
		if (_gridOption != null)
			_gridOption.Reposition();

		#region 빈 여백을 자체적으로 채운다.
		// For example, 4 main slots, 3 grid children and a 30-unit cell height give offsetY = 30,
		// which raises the sub grid's y by 30.
		float offsetY = (_mainAbil.Length - _gridMain.GetChildList().Count) * _gridMain.cellHeight;
		
		_localPosSub.y += offsetY;
		_gridSub.transform.localPosition = _localPosSub;
		
		if (_gridOption != null)
		{
			// The option grid moves by both the main gap and the sub gap.
			float offsetOption = (_subAbil.Length - _gridSub.GetChildList().Count) * _gridSub.cellHeight;

			_localPosOption.y += offsetY + offsetOption;
			_gridOption.transform.localPosition = _localPosOption;
		}
		#endregion
	}
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One formula constant with the level range it applies to.
/// </summary>
public class FormulaData
{
	public int		Index;																		// 인덱스
	public FORMULA 	Name;																		// 공식 쓰이지 않음
	public double	Value;																		// 공식값
	public int		MinLv;																		// 공식에 적용 시킬 최소 레벨
	public int		MaxLv;																		// 공식에 적용 시킬 최대 레벨

    public FormulaData ()
	{
	}

    public void Read(BinaryReader reader)
    {
    	try 
    	{
			Index = reader.ReadInt32();
			Name = (FORMULA)reader.ReadInt32();
			// Value is an 8-byte double, unlike the 4-byte floats in the other tables; reading it
			// as a single would misalign MinLv and MaxLv.
			Value = reader.ReadDouble();
			MinLv = reader.ReadInt32();
			MaxLv = reader.ReadInt32();
		}
		catch (Exception e)
		{
			Debug.LogError(string.Format("FormulaData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
    }
}

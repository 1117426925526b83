/*
 * Keeps skill energy per group, where the group is the skill ID divided by 10000, so IDs 120001
 * and 120099 share one counter. Add accumulates energy and returns a grade, Get and GetGrade read
 * it, and SetEnergyTable and GetEnergyTable copy whole tables in and out.
 */
using System.Collections.Generic;
public class SkillEnergyMgr
{
	private int _maxSkillEnergy = 300;
	private Dictionary<int, int> _energyTable = new Dictionary<int, int>();

	public int MaxSkillEnergy { get { return _maxSkillEnergy; } }

	public void ClearAll()
	{
		_energyTable.Clear();
	}

	public void Clear(int skillID)
	{
		skillID /= 10000;

		if (!_energyTable.ContainsKey(skillID))
		{
			return;
		}

		_energyTable[skillID] = 0;
	}

	public void SetEnergyTable(Dictionary<int, int> energyTable)
	{
		if(null == energyTable)
		{
			return;
		}

		_energyTable.Clear();

		foreach(var item in energyTable)
		{
			_energyTable.Add(item.Key, item.Value);
		}
	}

	public Dictionary<int, int> GetEnergyTable()
	{
		Dictionary<int, int> retrun_dic = new Dictionary<int, int>();

		foreach(var item in _energyTable)
		{
			retrun_dic.Add(item.Key, item.Value);
		}
		return retrun_dic;
	}

	public int Add(int skillID, int energy)
	{
		skillID /= 10000;

		if (!_energyTable.ContainsKey(skillID))
		{
			// A new group stores its energy without the cap and reports grade 0, e.g. Add(120005,
			// 350) stores 350.
			_energyTable.Add(skillID, energy);

			return 0;
		}

		int totalEnergy = _energyTable[skillID] + energy;

		if (totalEnergy >= _maxSkillEnergy)
		{
			totalEnergy = _maxSkillEnergy;
		}

		_energyTable[skillID] = totalEnergy;

		// The grade is whole hundreds, e.g. 180 + 150 is capped at 300 and returns 3.
		return totalEnergy / 100;
	}

	public int Get(int skillID)
	{
		skillID /= 10000;

		if (!_energyTable.ContainsKey(skillID))
		{
			return 0;
		}

		return _energyTable[skillID];
	}

	public int GetGrade(int skillID)
	{
		skillID /= 10000;

		if (!_energyTable.ContainsKey(skillID))
		{
			return 0;
		}

		return _energyTable[skillID] / 100;
	}
}

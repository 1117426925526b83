using Xunit;

public class SkillEnergyTests
{
	[Fact]
	public void SkillsOfOneFamilyShareEnergyCappedAtTheMaximum()
	{
		var mgr = new SkillEnergyMgr();
		Assert.Equal(0, mgr.Add(120001, 250));
		// 250 + 80 = 330 is capped at 300, and every id in the family reads that same pool.
		Assert.Equal(3, mgr.Add(129999, 80));
		Assert.Equal(300, mgr.Get(120005));
		mgr.Clear(120001);
		Assert.Equal(0, mgr.GetGrade(129999));
	}
}

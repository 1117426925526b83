namespace masquerade_netmodule
{
	public class Req_Worldboss_EndGame
	{
		public string mBattleSession;
		/// <summary>
		/// Damage is a long, so totals beyond int range still fit.
		/// </summary>
		public long mAddDamage;
	}
}

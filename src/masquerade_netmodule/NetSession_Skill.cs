using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using Ace;
using VersionInfo;
using MaskDataSettings;
using PostDataSettings;

namespace masquerade_netmodule
{
	public partial class NetSession : MonoBehaviour
	{
		//스킬 업그레이드
		public Res_Skill_Upgrade fn_Skill_Upgrade(Req_Skill_Upgrade param)
		{
			if( !IsExistSessionKey() )
				return new Res_Skill_Upgrade(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int) MSG_ID.CS_SKILL_UPGRADE);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			s.write(param.mSkillID);
			s.write(param.mMaterialIdx);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Skill_Upgrade(r);
		}

		/// <summary>
		/// The material comes back as a long idx, an int id and a short count, after the money, the
		/// item version and the skill's new id.
		/// </summary>
		private Res_Skill_Upgrade Handle_Skill_Upgrade(PacketStream r)
		{
			Res_Skill_Upgrade p = new Res_Skill_Upgrade();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			p.mGameMoney = r.readInt();
			p.mItemVersion = r.readLong();
			p.mSkillID = r.readInt();
			p.mMaterialIdx = r.readLong();
			p.mMaterialID = r.readInt();
			p.mMaterialCnt = r.readShort();

			return p;
		}
	}
}

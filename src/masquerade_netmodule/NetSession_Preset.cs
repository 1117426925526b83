/*
 * Fetches the player's presets and changes the equipment or the mask in one preset. It uses the
 * same send-then-parse pattern as the other session services: a header of user index, session key
 * and PC id, then the arguments, then a private handler that reads the reply in order. Replies
 * echo the preset and slot ids back along with the changed values.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Unity.Linq;
using UnityEngine;

//  user에 관련된 서비스
namespace masquerade_netmodule {
    public partial class NetSession : MonoBehaviour {

		//프리셋 리스트 조회
		public Res_Preset_GetInfo fn_Preset_GetInfo(Req_Preset_GetInfo param)
		{
			if( !IsExistSessionKey() )
				return new Res_Preset_GetInfo(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int)MSG_ID.CS_PRESET_GET_INFO);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Preset_GetInfo(r);
		}

		private Res_Preset_GetInfo Handle_Preset_GetInfo(PacketStream r)
		{
			PresetInfo preset_tmp = null;
			Res_Preset_GetInfo p = new Res_Preset_GetInfo();
			p.mResult = r.readInt();
			checkResponse(p);
			if( p.mResult != 0 )
				return p;
			
			// Both the active preset id and the preset count are single bytes, so the list holds
			// at most 255 entries.
			p.mUsingPresetID = r.readByte();
			byte preset_cnt = r.readByte();
			
			for(byte i=0; i<preset_cnt; i++)
			{
				preset_tmp = new PresetInfo();
				preset_tmp.mPresetID = r.readByte();
				preset_tmp.mMaskID = r.readInt();
				preset_tmp.mSkinID = r.readInt();
				// The 8, 2 and 3 below are fixed wire lengths and are not read from the stream.
				// The loops write into existing arrays, so PresetInfo must already provide at
				// least that many slots.
				for(int e_cnt=0; e_cnt<8; e_cnt++)
				{				
					preset_tmp.mEquipItem[e_cnt] = r.readLong();
				}
				
				for(int e_cnt=0; e_cnt<2; e_cnt++)
				{				
					preset_tmp.mActiveSkillID[e_cnt] = r.readInt();
				}
				
				for(int e_cnt=0; e_cnt<3; e_cnt++)
				{				
					preset_tmp.mPassiveSkillID[e_cnt] = r.readInt();
				}
				
				// Attack, armor and life follow the skill ids as three ints and close each preset
				// record.
				preset_tmp.mAttack = r.readInt();
				preset_tmp.mArmor = r.readInt();
				preset_tmp.mLife = r.readInt();
				p.mPresetList.Add(preset_tmp);
			}
			return p;
		}
		
		//프리셋의 장비 교체
		public Res_Preset_InstallEquip fn_Preset_InstallEquip(Req_Preset_InstallEquip param)
		{
			if( !IsExistSessionKey() )
				return new Res_Preset_InstallEquip(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int)MSG_ID.CS_PRESET_INSTALL_EQUIP);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			// Preset id, slot id and item index go after the header in this order, and the server
			// reads them by position.
			s.write(param.mPresetID);
			s.write(param.mSlotID);
			s.write(param.mEquipItemIdx);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Preset_InstallEquip(r);
		}

		private Res_Preset_InstallEquip Handle_Preset_InstallEquip(PacketStream r)
		{
			Res_Preset_InstallEquip p = new Res_Preset_InstallEquip();
			p.mResult = r.readInt();
			checkResponse(p);
			// Any non-zero code returns before the body, like the "!= 0" check in the other handlers.
			if( p.mResult != 0 )
				return p;
			
			p.mPresetID = r.readByte();
			p.mSlotID = r.readByte();
			p.mEquipItemIdx = r.readLong();
            // Besides echoing the request, the reply carries the index of the item taken out of
            // that slot.
            p.mUninstall_EquipItemIdx = r.readLong();
            return p;
		}

		//프리셋의 마스크 교체
		public Res_Preset_InstallMask fn_Preset_InstallMask(Req_Preset_InstallMask param)
		{
			if( !IsExistSessionKey() )
				return new Res_Preset_InstallMask(){ mResult = 10004 };
			
			PacketStream s = new PacketStream();
			s.MakePacket((int)MSG_ID.CS_PRESET_INSTALL_MASK);
			s.write (mUserIdx);
			s.write (mSessionKey);
			s.write (mPCID);
			s.write(param.mPresetID);
			s.write(param.mMaskID);

			PacketStream r = request_response(ref s, mUserIdx);
			if( r == null )
				return null;
			
			return Handle_Preset_InstallMask(r);
		}

		private Res_Preset_InstallMask Handle_Preset_InstallMask(PacketStream r)
		{
			Res_Preset_InstallMask p = new Res_Preset_InstallMask();
			p.mResult = r.readInt();
			checkResponse(p);
			// As with the equip reply, any non-zero code returns before the body.
			if( p.mResult != 0 )
				return p;
			
			p.mPresetID = r.readByte();
			p.mMaskID = r.readInt();
			return p;
		}
	}
}

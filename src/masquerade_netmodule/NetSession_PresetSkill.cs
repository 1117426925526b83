/*
 * Sends a request to place a skill in a preset slot and parses the placement echoed back in the
 * reply.
 */
using UnityEngine;

namespace masquerade_netmodule
{
    public partial class NetSession : MonoBehaviour
    {
        public Res_Preset_InstallSkill fn_Preset_InstallSkill( Req_Preset_InstallSkill param )
        {
            if (false == IsExistSessionKey()) { return new Res_Preset_InstallSkill() { mResult = (int)ERROR.INVALID_SESSION }; }

            PacketStream request = new PacketStream();
            request.MakePacket((int)EN_PACKET_TYPE.CP_PRESET_INSTALL_SKILL_REQ);
            request.write((long)mUserIdx);
            request.write((string)mSessionKey);
            // mPCID follows the session key, before the preset, type, slot and skill fields.
            request.write((int)mPCID);
            // mPresetID, mSkillType and mSlotID are written without casts, so the write overload
            // follows their declared types. The reply reads these three back with readByte.
            request.write(param.mPresetID);
            request.write(param.mSkillType);
            request.write(param.mSlotID);
            request.write((int)param.mSkillID);

            PacketStream response = request_response( ref request, mUserIdx );
            if (null == response)
                return null;

            return Handle_Preset_InstallSkill(response);
        }
        private Res_Preset_InstallSkill Handle_Preset_InstallSkill(PacketStream r)
        {
            Res_Preset_InstallSkill response = new Res_Preset_InstallSkill();

            response.mResult						= r.readInt();		checkResponse(response);
            // Parsing stops only when the result is greater than ERROR.SUCCESS. Otherwise the
            // echoed preset, skill type, slot and skill id are read in the same order they were
            // sent.
            if (response.mResult > (int)ERROR.SUCCESS)
                return response;

            response.mPresetID						= r.readByte();
            response.mSkillType						= r.readByte();
            response.mSlotID						= r.readByte();
            response.mSkillID						= r.readInt();
			
            return response;
        }

    }
}

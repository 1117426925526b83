/*
 * Decodes one reply: it reads a result code, passes the object to checkResponse, and reads two
 * more ints only when the result is 0.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Obfuscation;



namespace masquerade_netmodule
{
	public partial class NetSession : MonoBehaviour
	{
        private Res_Worldboss_GetMyTicketInfo Handle_Worldboss_GetMyTicketInfo(PacketStream r)
        {
            Res_Worldboss_GetMyTicketInfo res = new Res_Worldboss_GetMyTicketInfo();
            res.mResult = r.readInt();
            checkResponse(res);
            // A nonzero result stops reading here, so both ticket fields stay 0.
            if (res.mResult != 0)
                return res;

            res.mRemainTicket = r.readInt();
            res.mRemainAddTicketTime = r.readInt();

            return res;
        }


    }  // end
}

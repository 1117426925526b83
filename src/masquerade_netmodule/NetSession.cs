/*
 * Carries a game client's request and reply traffic over TCP. Each public fn_ method writes a
 * packet with the user index and session key and hands it to request_response. The decrypted reply
 * then goes to a Handle_ method, which reads the result code first and then the fields in the
 * server's order. Synchronous calls share one connection in mNetInfo through Connect, sendPacket
 * and blockingRead. The coroutine path opens, uses and closes a connection on a caller-supplied
 * NetInfo and leaves its reply in mReceivePacket_Async. Packets are keyed by a running request or
 * response sequence number joined to the session key, both set at login and resynchronised after a
 * lost reply, and every Handle_ method passes its result code to checkResponse, which can latch
 * mDualLogin and stop further sends until the next login.
 */
namespace masquerade_netmodule
{
    using System.Text;
    using System.Collections;
    using System.Net.Sockets;
    using System;
    using UnityEngine;
    using System.Collections.Generic;

    public partial class NetSession : MonoBehaviour
    {
        /// <summary>
        /// Login server address given to setServerInfo. With direct connect it also serves as the
        /// game server address; otherwise getGameServerInfo asks this server for the game server
        /// address.
        /// </summary>
        protected string mServer_IP;
        protected int mServer_port;
        /// <summary>
        /// Game server address used by Connect and Connect_async. A null address or port 0 makes
        /// the next synchronous Connect fetch it again, and setServerInfo forces that by clearing
        /// both.
        /// </summary>
        string mGameServer_IP;
        int mGameServer_port;
        /// <summary>
        /// True only while a login request is in flight; a connection opened then gets the long
        /// SOCKET_TIMEOUT * 1000 send and receive timeouts.
        /// </summary>
        bool mLoginMode;
        /// <summary>
        /// When true, Connect copies the login server address into the game server address instead
        /// of asking the login server for it.
        /// </summary>
        bool mDirectConnect;
        protected long mPacket_idx;
        long mUserIdx; // 유저 고유 번호, 각종 패킷에서 유저를 구분하기 위함.
        /// <summary>
        /// Character id sent with the money info request. It is set from the active character in
        /// the user info reply and on a successful character select.
        /// </summary>
        int mPCID; // Player Character ID
        bool mDualLogin; // 다른 곳에서 로긴한 계정 플레이중 정보. 
        /// <summary>
        /// When set, socket timeouts and the async poll timeout become SOCKET_TIMEOUT * 1000
        /// instead of SOCKET_TIMEOUT.
        /// </summary>
        bool mStressTool; // 각종하중툴에서 발생한 세션. 
        /// <summary>
        /// Connection, stream and receive buffer shared by all synchronous calls. Bytes beyond one
        /// reply stay in its buffer for the next blockingRead.
        /// </summary>
        NetInfo mNetInfo = new NetInfo();
        /// <summary>
        /// Reply from the last coroutine request. request_response_async sets it to null before
        /// sending, and blockingRead_async fills it only after a complete packet, so a caller
        /// polling it sees null until then and after any failure.
        /// </summary>
        public PacketStream mReceivePacket_Async;

        string mLoginID = string.Empty;
        string mSessionKey = string.Empty;
        /// <summary>
        /// Both counters start at 1 and are replaced by the server's values on login and on a
        /// sequence sync. Only the request counter is written into the packet as its sequence,
        /// while each counter feeds the key of its own direction.
        /// </summary>
        int mSequenceID_Request = 1;
        int mSequenceID_Response = 1;
        public Res_Chat_GetMessage mChatGetMessage_Coroutine = new Res_Chat_GetMessage();
        NetInfo mNetInfo_Chat_GetMessage_Coroutine = new NetInfo();
        public Res_General_XigncodeGetSeed mGeneralXigncodeGetSeed = new Res_General_XigncodeGetSeed();
        public ResBase mGeneralXigncodeCheckCookie = new ResBase();
        NetInfo mNetInfo_General_XigncodeGetSeed_Coroutine = new NetInfo();
        NetInfo mNetInfo_General_XigncodeCheckCookie_Coroutine = new NetInfo();
        NetInfo mNetInfo_General_UserIngamePing = new NetInfo();

        public NetSession()
        {
        }

        ~NetSession()
        {
        }

        void checkResponse(ResBase ret)
        {
            checkResponse(ret.mResult);
        }
        void checkResponse(int err_id)
        {
            // Any reply carrying INVALID_SESSION marks the account as in use elsewhere. From
            // then on isNetwork blocks every send until a new login clears the flag.
            if (err_id == ERROR.INVALID_SESSION)
                mDualLogin = true;
        }

        /// <summary>
        /// Only the dual-login flag gates the network here; sendPacket, Connect and Connect_async
        /// all stop when this returns false.
        /// </summary>
        bool isNetwork()
        {
            if (mDualLogin == true) // 다른 곳에서 로긴한 계정 플레이중
                return false;

            return true;
        }

        /// <summary>
        /// Swaps the four bytes whatever the host order, since reversing host-order bytes and
        /// reading them back in host order is always a swap. BinaryReader reads little-endian, so a
        /// length sent as bytes 00 00 00 40 reads as 0x40000000 and comes back as 64.
        /// </summary>
        static int ConvertEndian(int pInt32Value)
        {
            byte[] bytes = System.BitConverter.GetBytes(pInt32Value);
            System.Array.Reverse(bytes);
            return System.BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Builds the key for an outgoing packet. The listed ids, among them ping, echo, version
        /// check, sequence sync, session check and both logins, get an empty key. Every other id
        /// gets the current request sequence number followed by the session key, e.g. sequence 5
        /// and key "ab" give "5ab". The counter is not advanced here; request_response does that
        /// after a send.
        /// </summary>
        string GetKey_Request(Int16 recv_packet_id)
        {
            if (recv_packet_id == (short)Protocol.PACKET_SYSTEM_PING || recv_packet_id == (short)Protocol.PACKET_SYSTEM_ECHO || recv_packet_id == (short)Protocol.PACKET_GENERAL_VERSIONCHECK || recv_packet_id == (short)Protocol.PACKET_GENERAL_SEQUENCESYNC || recv_packet_id == (short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY || recv_packet_id == (short)Protocol.PACKET_GENERAL_LOGIN_HIVE || recv_packet_id == (short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE || recv_packet_id == 900 || recv_packet_id == 1001 || recv_packet_id == 1003 || recv_packet_id == 1023 || recv_packet_id == 1025 || recv_packet_id == 1031 || recv_packet_id == 1035 || recv_packet_id == 1045 || recv_packet_id == 1049 || recv_packet_id == 3105)
            {
                return string.Empty;
            }
            else
            {
                return (mSequenceID_Request + mSessionKey);
            }
        }
        /// <summary>
        /// Mirror of GetKey_Request for replies: each listed id is one above an exempt request id,
        /// or is the version check reply id, and gets an empty key. Any other reply consumes the
        /// response counter, so counter 7 and key "ab" return "7ab" and leave the counter at 8;
        /// both read loops therefore call this only once a whole packet is buffered.
        /// </summary>
        string GetKey_Response(Int16 recv_packet_id)
        {
            if (recv_packet_id == (short)Protocol.PACKET_SYSTEM_PING + 1 || recv_packet_id == (short)Protocol.PACKET_SYSTEM_ECHO + 1 || recv_packet_id == (short)Protocol.PACKET_GENERAL_VERSIONCHECK_RES || recv_packet_id == (short)Protocol.PACKET_GENERAL_SEQUENCESYNC + 1 || recv_packet_id == (short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY + 1 || recv_packet_id == (short)Protocol.PACKET_GENERAL_LOGIN_HIVE + 1 || recv_packet_id == (short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE + 1 || recv_packet_id == 901 || recv_packet_id == 1002 || recv_packet_id == 1004 || recv_packet_id == 1024 || recv_packet_id == 1026 || recv_packet_id == 1032 || recv_packet_id == 1036 || recv_packet_id == 1046 || recv_packet_id == 1050 || recv_packet_id == 3106)
            {
                return string.Empty;
            }
            
            string strKey = mSequenceID_Response + mSessionKey;
            mSequenceID_Response++;
            return strKey;
        }

        /// <summary>
        /// Coroutine form of a request. It keys and flushes the packet with user index 0 and no
        /// sequence set, then sends it on a fresh connection on net_info. Unless bSendOnly is set,
        /// it waits for the reply id, which is the request id plus one, and it closes the
        /// connection once the send path got connected. Callers yield on it and then read
        /// mReceivePacket_Async.
        /// </summary>
        IEnumerator request_response_async(PacketStream s, NetInfo net_info, bool bSendOnly=false)
        {
            Int16 recv_packet_id = s.getPacketId();
            s.SetKey(GetKey_Request(recv_packet_id));
            s.SetUserIdx(0);
            s.FlushPacket();

            // Cleared before sending so a reply from an earlier call can't be read as this one's.
            mReceivePacket_Async = null;
            yield return StartCoroutine(sendPacket_async(s, net_info));
            // The connection never came up, so the coroutine ends with mReceivePacket_Async still
            // null.
            if (net_info.mTcp_client == null || net_info.mTcp_client.Connected == false)
                yield break;

            recv_packet_id++;
            if (bSendOnly == false)
                yield return StartCoroutine(blockingRead_async(recv_packet_id, net_info));

            Disconnect_async(net_info);
            yield break;
        }
        /// <summary>
        /// Sends a request on the shared connection, waits for its reply and recovers once from a
        /// lost reply. If no reply arrives, it disconnects, checks the session, resynchronises both
        /// counters and makes a second pass, which returns whatever it reads. Null means nothing
        /// usable came back. Otherwise the stream is either the decrypted reply or a made-up one
        /// holding only an error code.
        /// </summary>
        PacketStream request_response(ref PacketStream s, long user_idx, bool bIncreaseSeq=true, bool session_check_mode=false)
        {
            bool bRetried = false;
            Int16 recv_packet_id = s.getPacketId();
            PacketStream rs = null;
            PacketStream send_stream = null;
            while(true)
            {
                // A fresh stream each pass, so that after SyncSequenceID the retry carries the new
                // sequence number and key rather than those written into the first packet.
                send_stream = new PacketStream();
                send_stream.MakePacket(recv_packet_id);
                send_stream.CopyPacketData(s.GetBuffer(), s.getWriteLength());
                send_stream.SetKey(GetKey_Request(recv_packet_id));
                send_stream.SetSequence(mSequenceID_Request);
                send_stream.SetUserIdx(user_idx);
                send_stream.FlushPacket();
                
                // The send above uses the original id on every pass. Only the id passed to
                // blockingRead is the reply id.
                Int16 reply_packet_id = (Int16)(recv_packet_id + 1);

                // One immediate resend if the first send fails; sendPacket reconnects, which
                // covers a connection dropped since the last call.
                if (sendPacket(ref send_stream) == false)
                {
                    if (sendPacket(ref send_stream) == false)
                    {
                        return null;
                    }
                }
                // The counter advances only after a send went out, so a failed send doesn't skip a
                // sequence number. Login passes true here but then overwrites the counter from the
                // reply.
                if (bIncreaseSeq)
                {
                    mSequenceID_Request++;
                }

                rs = blockingRead(reply_packet_id);

                // The session check itself goes through this method; leaving here keeps it from
                // starting its own session check and sync.
                if (session_check_mode == true)
                {
                    break;
                }

                if (bRetried == true)
                {
                    break;
                }

                if (rs != null)
                {
                    break;
                }

                // No reply: close the connection so the next send reconnects, and drop any partial
                // bytes left in the buffer.
                Disconnect();
                // Null means the check itself got no reply. An empty session key or zero user
                // index yields INVALID_SESSION with no traffic at all, as during login.
                ResBase ret = IsValidSessionKey();
                if (ret == null)
                {
                    return null;
                }

                // Session not valid: the stream built here holds only the error code and is
                // rewound, so the caller's Handle_ method reads it as the result code, passes it
                // to checkResponse and returns early.
                if (ret.mResult != (int)ERROR.SUCCESS)
                {
                    rs = new PacketStream();
                    rs.ParsePacket_Error(new byte[6]);
                    rs.write(ret.mResult);
                    rs.ResetPos();
                    break;
                }                

                // The session is still valid, so the counters are fetched from the server before
                // the single retry; if that fails, the result stays null.
                bool bResult = SyncSequenceID();
                if (bResult == false)
                {
                    break;
                }

                bRetried = true;
            }            
            
            return rs;
        }
        /// <summary>
        /// Sends with the sequence number but with no retry or session check. SyncSequenceID uses
        /// it so that a sync which loses its reply cannot start another sync. The reply id it waits
        /// for is the request id plus one.
        /// </summary>
        PacketStream request_response_for_seqID(ref PacketStream s, bool bIncreaseSeq)
        {
            Int16 recv_packet_id = s.getPacketId();
            s.SetKey(GetKey_Request(recv_packet_id));
            s.SetSequence(mSequenceID_Request);
            s.SetUserIdx(0);
            s.FlushPacket();

            recv_packet_id++;

            if (sendPacket(ref s) == false)
            {
                return null;
            }

            if (bIncreaseSeq)
            {
                mSequenceID_Request++;
            }
           
            PacketStream rs = null;
            rs = blockingRead(recv_packet_id);

            return rs;
        }

        /// <summary>
        /// Writes a whole packet on the shared connection, connecting first if needed. A refused
        /// connect or a write error closes the connection and returns false.
        /// </summary>
        bool sendPacket(ref PacketStream s)
        {
            if (isNetwork() == false)
                return false;

            if (Connect() == false)
            {
                Disconnect();
                return false;
            }

            try
            {
                mNetInfo.mStream.Write(s.GetBuffer(), 0, s.getWriteLength());
            }
            catch (Exception)
            {
                Disconnect();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Connects through Connect_async, which drops any earlier connection on net_info first,
        /// then writes the packet. A write error ends the coroutine without closing the connection.
        /// </summary>
        IEnumerator sendPacket_async(PacketStream s, NetInfo net_info)
        {
            yield return StartCoroutine(Connect_async(net_info));
            if (net_info.mTcp_client == null || net_info.mTcp_client.Connected == false)
                yield break;

            try
            {
                net_info.mStream.Write(s.GetBuffer(), 0, s.getWriteLength());
            }
            catch (Exception e)
            {
                string err = e.Message;
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Reads from the shared stream until one whole packet is buffered, then decrypts it with
        /// the response key for packet_id and returns it. Bytes beyond that packet move to the
        /// front of the buffer for the next call. A closed stream, a receive timeout or any
        /// exception yields null. packet_id only chooses the key; the reply's own id is not
        /// compared with it.
        /// </summary>
        PacketStream blockingRead(Int16 packet_id)
        {
            PacketStream ps = null;

            try
            {
                while (true)
                {
                    // Appends after the bytes already held, so a packet split over several reads,
                    // or left over from the previous reply, is assembled in place.
                    int nRead = mNetInfo.mStream.Read(mNetInfo.mRead_buffer, mNetInfo.mRead_size, mNetInfo.mRead_buffer.Length - mNetInfo.mRead_size);
                    if (nRead <= 0)
                        break;

                    mNetInfo.mRead_size += nRead;

                    // The header must be complete before the length in its first four bytes can be
                    // read.
                    if (mNetInfo.mRead_size < Protocol.LENGTH_HEADER)
                        continue;

                    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(mNetInfo.mRead_buffer));
                    // The length counts the whole packet from the start of the buffer, header
                    // included: it is compared with all buffered bytes, and that many bytes are
                    // taken from offset 0.
                    int nLength = ConvertEndian(reader.ReadInt32());
                    byte transType = reader.ReadByte();

                    // Part of the packet is still missing; read again and parse the header anew on
                    // the next pass.
                    if (mNetInfo.mRead_size < nLength)
                    {
                        transType = (byte)Defines.TransferType.REQUEST;
                        continue;
                    }

                    reader = new System.IO.BinaryReader(new System.IO.MemoryStream(mNetInfo.mRead_buffer));
                    byte[] encrypt_data = reader.ReadBytes(nLength);
                    // The response key is taken only here, once per complete packet, so partial
                    // reads don't advance the response counter.
                    byte[] data = PacketStream.Decrypt(encrypt_data, nLength, GetKey_Response(packet_id));

                    ps = new PacketStream();
                    ps.ParsePacket(data);

                    // 남은 데이타 처리
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(mNetInfo.mRead_buffer);
                    System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

                    // Example: 150 bytes buffered and a 100-byte packet leave bytes 100 to 149,
                    // which the writer copies to offsets 0 to 49, setting the size to 50.
                    if (mNetInfo.mRead_size - nLength > 0)
                    {
                        bw.Write(mNetInfo.mRead_buffer, nLength, mNetInfo.mRead_size - nLength);
                        mNetInfo.mRead_size = mNetInfo.mRead_size - nLength;
                    }
                    else
                    {
                        mNetInfo.mRead_size = 0;
                    }

                    break;
                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (Exception)
            {
            }

            // Reached on success and on failure alike, so the UI's server-wait state ends either
            // way.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.EndServerConnect();

            return ps;
        }

        /// <summary>
        /// Polls an async operation. It returns 1 once the operation completed, -1 once more
        /// milliseconds than the timeout have passed since check_time (a TickCount value), and 0
        /// while still waiting. The stress tool flag raises the timeout a thousandfold. With
        /// check_time 10000, now 10500 and a timeout of 300, the elapsed 500 exceeds 300 and gives
        /// -1.
        /// </summary>
        int IsAsyncComplete(System.IAsyncResult ar, int check_time)
        {            
            int nResult = 0;
            int err_time = Protocol.SOCKET_TIMEOUT;
            if (mStressTool == true)
            {
                err_time = Protocol.SOCKET_TIMEOUT * 1000;
            }

            try
            {
                if (ar.IsCompleted == true)
                {
                    nResult = 1;
                }
                else if (Environment.TickCount - check_time > err_time)
                {
                    nResult = -1;
                }
            }
            catch (System.Exception)
            {
            }
            
            return nResult;
        }

        /// <summary>
        /// Coroutine version of blockingRead for a given NetInfo. It starts a BeginRead, checks it
        /// once per frame through IsAsyncComplete and parses buffered bytes the same way. A
        /// timeout, a closed peer or a read error ends the coroutine early without setting
        /// mReceivePacket_Async or calling EndServerConnect; only a complete packet reaches the
        /// last lines.
        /// </summary>
        IEnumerator blockingRead_async(Int16 packet_id, NetInfo net_info)
        {
            PacketStream ps = null;
            System.IAsyncResult IAR = null;

            while (true)
            {
                try
                {
                    // Reads into the free tail of the buffer. ReadCallBack only logs, so
                    // completion is found by polling below.
                    IAR = net_info.mStream.BeginRead(net_info.mRead_buffer, net_info.mRead_size, 
                        net_info.mRead_buffer.Length - net_info.mRead_size, new AsyncCallback(ReadCallBack),
                        net_info.mTcp_client);
                }
                catch (System.IO.IOException)
                {
                    yield break;
                }
                catch (Exception)
                {
                    yield break;
                }

                int checkTime = Environment.TickCount;
                bool bLoop = true;
                while (bLoop)
                {
                    int nResult = IsAsyncComplete(IAR, checkTime);
                    if (nResult == 0)
                    {
                        // Not done yet: hand the frame back so the game keeps running while
                        // waiting.
                        yield return null;
                    }
                    else if (nResult == 1)
                    {
                        try
                        {
                            // EndRead returns 0 once the peer has closed; the read then ends
                            // with no reply, as on a timeout.
                            int nRead = net_info.mStream.EndRead(IAR);
                            if (nRead <= 0)
                                yield break;
                            net_info.mRead_size += nRead;
                        }
                        catch (Exception)
                        {
                            yield break;
                        }
                        break;
                    }
                    else
                    {
                        yield break;
                    }
                }
                
                // Too few bytes for a header; the outer loop issues another read.
                if (net_info.mRead_size < Protocol.LENGTH_HEADER)
                    continue;

                try
                {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(net_info.mRead_buffer));
                    int nLength = ConvertEndian(reader.ReadInt32());
                    byte transType = reader.ReadByte();

                    // Packet incomplete; the outer loop issues another read.
                    if (net_info.mRead_size < nLength)
                    {
                        transType = (byte)Defines.TransferType.REQUEST;
                        continue;
                    }

                    reader = new System.IO.BinaryReader(new System.IO.MemoryStream(net_info.mRead_buffer));
                    byte[] encrypt_data = reader.ReadBytes(nLength);
                    // Response key taken once per whole packet, as in blockingRead.
                    byte[] data = PacketStream.Decrypt(encrypt_data, nLength, GetKey_Response(packet_id));

                    ps = new PacketStream();
                    ps.ParsePacket(data);

                    // 남은 데이타 처리
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(net_info.mRead_buffer);
                    System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

                    // Leftover bytes of a following packet move to the buffer start, as in
                    // blockingRead.
                    if (net_info.mRead_size - nLength > 0)
                    {
                        bw.Write(net_info.mRead_buffer, nLength, net_info.mRead_size - nLength);
                        net_info.mRead_size = net_info.mRead_size - nLength;
                    }
                    else
                    {
                        net_info.mRead_size = 0;
                    }

                    break;
                }
                catch (System.IO.IOException)
                {
                }
                catch (Exception)
                {
                }
            }

            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.EndServerConnect();

            mReceivePacket_Async = ps;
        }

        /// <summary>
        /// Closes the shared client and stream and empties the receive buffer. The finally block
        /// nulls both references even when Close throws, so Connect then finds no client and opens
        /// a new one. Returns false only when closing threw.
        /// </summary>
        bool Disconnect()
        {
            try
            {
                if (mNetInfo.mTcp_client != null)
                {
                    mNetInfo.mTcp_client.Close();
                }
                if (mNetInfo.mStream != null)
                {
                    mNetInfo.mStream.Close();
                }

                mNetInfo.mRead_size = 0;
            }
            catch (Exception e)
            {
                e.GetBaseException();
                return false;
            }
            finally
            {
                mNetInfo.mTcp_client = null;
                mNetInfo.mStream = null;
            }

            return true;
        }
        /// <summary>
        /// Same as Disconnect, for a caller-supplied NetInfo on the coroutine path.
        /// </summary>
        bool Disconnect_async(NetInfo net_info)
        {
            try
            {
                if (net_info.mTcp_client != null)
                {
                    net_info.mTcp_client.Close();
                }
                if (net_info.mStream != null)
                {
                    net_info.mStream.Close();
                }

                net_info.mRead_size = 0;
            }
            catch (Exception e)
            {
                e.GetBaseException();
                return false;
            }
            finally
            {
                net_info.mTcp_client = null;
                net_info.mStream = null;
            }

            return true;
        }
        /// <summary>
        /// Only logs; Connect_async learns the outcome by polling through IsAsyncComplete.
        /// </summary>
        void ConnectCallBack(System.IAsyncResult IAR)
        {
            Console.WriteLine("ConnectCallBack : " + IAR.IsCompleted);
        }

        void ReadCallBack(System.IAsyncResult IAR)
        {
            Console.WriteLine("ReadCallBack : " + IAR.IsCompleted);
        }

        /// <summary>
        /// Makes the shared connection point at the game server. The address comes from the login
        /// server unless direct connect is set, and it is looked up only while unknown. An open
        /// connection is reused and its packet time refreshed unless NetInfo reports it over time;
        /// then false is returned, sendPacket closes it, and the next call reconnects.
        /// </summary>
        bool Connect()
        {
            if (isNetwork() == false)
            {
                Disconnect();
                return false;
            }

            if (mDirectConnect == true)
            {
                mGameServer_IP = mServer_IP;
                mGameServer_port = mServer_port;
            }
            else
            {
                if (mGameServer_IP == null || mGameServer_port == 0)
                {
                    // getGameServerInfo opens its own connection to the login server on mNetInfo
                    // and closes it after a reply, so the check below finds no client and connects
                    // afresh.
                    if (getGameServerInfo() == false)
                    {
                        return false;
                    }
                }
            }
            
            if(mNetInfo.mTcp_client != null && mNetInfo.mTcp_client.Connected == true)
            {
                if (mNetInfo.isPacketTimeover())
                {
                    return false;
                }
                mNetInfo.updatePacketTime();
                return true;
            }

            // Clears any dead client and leftover buffered bytes before opening a new connection.
            Disconnect();

            try
            {
                mNetInfo.mTcp_client = new TcpClient();

                mNetInfo.mTcp_client.Connect(mGameServer_IP, mGameServer_port);
                if (mNetInfo.mTcp_client.Connected == false)
                    return false;
            }
            catch(SocketException se)
            {
                string strMsg = se.Message;
                return false;
            }

            mNetInfo.mTcp_client.NoDelay = true;
            // Blocking mode lets the timeouts set below govern Read and Write on the stream.
            mNetInfo.mTcp_client.Client.Blocking = true;

            if (mNetInfo.mTcp_client.Connected == false)
            {
                Disconnect();
                return false;
            }

            // Timeouts are set only on new connections. The login methods call Disconnect first,
            // so their request opens a connection with the long login timeouts, and that
            // connection keeps them until it is closed.
            if (mLoginMode == false)
            {
                int waitTime = Protocol.SOCKET_TIMEOUT;
                if (mStressTool == true)
                {
                    waitTime = Protocol.SOCKET_TIMEOUT * 1000;
                }

                mNetInfo.mTcp_client.ReceiveTimeout = waitTime;
                mNetInfo.mTcp_client.SendTimeout = waitTime;
            }
            else
            {
                mNetInfo.mTcp_client.ReceiveTimeout = Protocol.SOCKET_TIMEOUT * 1000;
                mNetInfo.mTcp_client.SendTimeout = Protocol.SOCKET_TIMEOUT * 1000;
            }

            mNetInfo.mStream = new MasqueradeNetStream(mNetInfo.mTcp_client.Client, true);

            mNetInfo.updatePacketTime();
            return true;
        }

        /// <summary>
        /// Opens a new connection on net_info to the game server address already stored by Connect;
        /// it does not look the address up. It waits one frame, drops any previous connection,
        /// starts BeginConnect and polls it once per frame until done or timed out. The caller
        /// tells success from failure by whether the client is connected.
        /// </summary>
        IEnumerator Connect_async(NetInfo net_info)
        {
            yield return null;
            System.IAsyncResult IAR = null;

            Disconnect_async(net_info);

            if (isNetwork() == false)
                yield break;
            try
            {
                net_info.mTcp_client = new TcpClient();
                IAR = net_info.mTcp_client.BeginConnect(mGameServer_IP, mGameServer_port, new AsyncCallback(ConnectCallBack), net_info.mTcp_client);
            }
            catch (SocketException se)
            {
                string strMsg = se.Message;
                yield break;
            }

            int checkTime = Environment.TickCount;
            bool bLoop = true;
            while (bLoop)
            {
                int nResult = IsAsyncComplete(IAR, checkTime);
                if (nResult == 0)
                {
                    yield return null;
                }
                else if (nResult == 1)
                {
                    break;
                }
                else
                {
                    // Timed out: the client object stays in place but unconnected, which
                    // sendPacket_async treats as failure.
                    yield break;
                }
            }
            
            if (net_info.mTcp_client.Connected == false)
            {
                Disconnect_async(net_info);
                yield break;
            }

            try
            {
                net_info.mTcp_client.NoDelay = true;

                // Unlike Connect there is no login-mode case: coroutine connections get the normal
                // or stress tool timeout.
                int waitTime = Protocol.SOCKET_TIMEOUT;
                if (mStressTool == true)
                {
                    waitTime = Protocol.SOCKET_TIMEOUT * 1000;
                }

                net_info.mTcp_client.ReceiveTimeout = waitTime;
                net_info.mTcp_client.SendTimeout = waitTime;

                net_info.mStream = new MasqueradeNetStream(net_info.mTcp_client.Client, true);
            }
            catch (System.Exception e)
            {
                string strMsg = e.Message;
            }
        }
        /// <summary>
        /// Asks the login server for the game server address. The reply holds a result code, then
        /// the address string, then the port as a short, and nothing changes unless the code is
        /// SUCCESS. Needs setServerInfo to have given a non-null address and a non-zero port.
        /// </summary>
        bool getGameServerInfo()
        {
            if (mServer_IP == null)
                return false;

            if (mServer_port == 0)
                return false;

            PacketStream rs = getGameServerInfo_request();
            if (rs == null)
                return false;

            int ret = rs.readInt();
            if (ret != (int)ERROR.SUCCESS)
                return false;

            mGameServer_IP = rs.readString();
            mGameServer_port = rs.readShort();

            return true;
        }
        /// <summary>
        /// Opens a connection on mNetInfo straight to the login server, bypassing Connect. It sends
        /// a version check packet carrying the login ID and waits for the version check reply.
        /// </summary>
        PacketStream getGameServerInfo_request()
        {
            PacketStream s = new PacketStream();
            PacketStream rs = null;

            try
            {                
                mNetInfo.mTcp_client = new TcpClient();

                mNetInfo.mTcp_client.Connect(mServer_IP, mServer_port);
                if (mNetInfo.mTcp_client.Connected == false)
                    return rs;
            }
            catch (SocketException se)
            {
                string strMsg = se.Message;
                return rs;
            }

            mNetInfo.mTcp_client.NoDelay = true;
            mNetInfo.mTcp_client.Client.Blocking = true;

            if (mNetInfo.mTcp_client.Connected == false)
            {
                mNetInfo.mTcp_client.Close();
                mNetInfo.mTcp_client = null;
                return rs;
            }

            mNetInfo.mStream = new MasqueradeNetStream(mNetInfo.mTcp_client.Client, true);

            // The version check id is in GetKey_Request's exempt list, so this key is empty and
            // the packet needs no session.
            s.SetKey(GetKey_Request((short)Protocol.PACKET_GENERAL_VERSIONCHECK));
            s.MakePacket((short)Protocol.PACKET_GENERAL_VERSIONCHECK);
            s.write(mLoginID);
            s.FlushPacket();
            try
            {
                mNetInfo.mStream.Write(s.GetBuffer(), 0, s.getWriteLength());
            }
            catch (Exception e)
            {
                string strMsg = e.Message;
                return rs;
            }
            rs = blockingRead((Int16)Protocol.PACKET_GENERAL_VERSIONCHECK_RES);
            // Closed after the reply so that Connect opens a separate connection to the game
            // server.
            Disconnect();
            return rs;
        }
        /// <summary>
        /// A session exists only once login has stored both a non-empty key and a non-zero user
        /// index; every game request checks this before sending.
        /// </summary>
        bool IsExistSessionKey()
        {
            if (mSessionKey == string.Empty || mUserIdx == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Puts both counters back to 1; the next login or sync replaces them with the server's
        /// values.
        /// </summary>
        public void resetSequence()
        {
            mSequenceID_Request = 1;
            mSequenceID_Response = 1;
        }
        /// <summary>
        /// Points the session at a login server and clears the game server address, so the next
        /// Connect asks the new server for it.
        /// </summary>
        public void setServerInfo(string serverIP, int port, int retryConnectCnt)
        {
            mServer_IP = serverIP;
            mServer_port = port;
            mGameServer_IP = null;
            mGameServer_port = 0;
        }
        public void setDirectConnect(bool directConnect)
        {
            mDirectConnect = directConnect;
        }
        public void setStressTest(bool flag)
        {
            mStressTool = flag;
        }
        public long getUserIdx()
        {
            return mUserIdx;
        }

        /// <summary>
        /// Asks the server whether the stored session is still valid, with no retry. When no
        /// session is stored, it answers INVALID_SESSION without sending anything.
        /// </summary>
        ResBase IsValidSessionKey()
        {
            if (IsExistSessionKey() == false)
            {
                return new ResBase { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY);
            s.write(mUserIdx);
            s.write(mSessionKey);
            // User index 0, no sequence step, and session check mode, which keeps request_response
            // from starting another check inside this one.
            PacketStream rs = request_response(ref s, 0, false, true);
            if (rs == null)
                return null;
            
            return Handle_IsValidSessionKey(rs);
        }
        ResBase Handle_IsValidSessionKey(PacketStream r)
        {
            ResBase rb = new ResBase();
            rb.mResult = r.readInt();
            checkResponse(rb);

            return rb;
        }

        /// <summary>
        /// Fetches the server's request and response counters and needs a logged-in user index. A
        /// null reply or a non-SUCCESS code returns false and leaves the counters unchanged.
        /// </summary>
        bool SyncSequenceID()
        {
            if (mUserIdx == 0)
                return false;

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_SEQUENCESYNC);
            s.write(mUserIdx);
            s.write(mSessionKey);
            // The request counter is not advanced, since on success the server's values replace
            // it.
            PacketStream rs = request_response_for_seqID(ref s, false);
            if (rs == null)
                return false;

            return Handle_SyncSequenceID(rs);
        }
        bool Handle_SyncSequenceID(PacketStream r)
        {
            int ret = r.readInt();
            checkResponse(ret);

            if (ret != (int)ERROR.SUCCESS)
            {
                return false;
            }
            
            mSequenceID_Request = r.readInt(); // 클라이언트에서 읽어드렸던 마지막 순번이 서버에서 어디까지 읽혔는지, 혹은 다음 순번이 무엇인지를 동기화 시킬 때 사용
            mSequenceID_Response = r.readInt();

            return true;
        }

        /// <summary>
        /// Sends the current TickCount and measures the round trip from the value the server sends
        /// back.
        /// </summary>
        public Res_System_Ping fn_System_Ping()
        {
            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_SYSTEM_PING);
            s.write(Environment.TickCount);
            PacketStream rs = request_response(ref s, 0, false, false);
            if (rs == null)
                return null;

            return Handle_System_Ping(rs);
        }
        Res_System_Ping Handle_System_Ping(PacketStream r)
        {
            Res_System_Ping rb = new Res_System_Ping();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            int nTime = r.readInt();
            // Round trip in milliseconds: sent at 1000 and answered at 1045 gives 45.
            rb.mPing = Environment.TickCount - nTime;

            return rb;
        }

        public Res_System_Echo fn_System_Echo(Req_System_Echo param)
        {
            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_SYSTEM_ECHO);
            s.write(param.mMessage);
            PacketStream rs = request_response(ref s, 0, false, false);
            if (rs == null)
                return null;

            return Handle_System_Echo(rs);
        }
        Res_System_Echo Handle_System_Echo(PacketStream r)
        {
            Res_System_Echo rb = new Res_System_Echo();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            rb.mMessage = r.readString();

            return rb;
        }

        /// <summary>
        /// Same reply layout as Handle_SyncSequenceID, but returns the result as a ResBase instead
        /// of a bool.
        /// </summary>
        ResBase Handle_System_SyncSequenceID(PacketStream r)
        {
            ResBase rb = new ResBase();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            mSequenceID_Request = r.readInt(); // 클라이언트에서 읽어드렸던 마지막 순번이 서버에서 어디까지 읽혔는지, 혹은 다음 순번이 무엇인지를 동기화 시킬 때 사용
            mSequenceID_Response = r.readInt();

            return rb;
        }

        // Login -----
        public Res_General_Login_Hive fn_General_Login_Hive(Req_General_Login_Hive param)
        {
            // 재로긴 할때.
            mDualLogin = false;
            // Drops the old connection so the login request goes out on a new one opened in login
            // mode.
            Disconnect();

            // Kept for the version check packet that is sent when looking up the game server.
            mLoginID = param.mVID;

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_LOGIN_HIVE);
            s.write(param.mVID);
            s.write(param.mVIDSessionKey);
            s.write(param.mUID);
            s.write(param.mOSType);
            s.write(param.mDeviceName);
            s.write(param.mDID);
            s.write(param.mLoginType);

            // User index 0 keeps IsExistSessionKey false for the whole request, so a lost reply
            // turns into an INVALID_SESSION result without a session check over the network. The
            // default sequence step is overwritten when the reply sets the counters.
            mUserIdx = 0;
            // Set only around the request, so only a connection opened for it gets the long login
            // timeouts.
            mLoginMode = true;
            PacketStream rs = request_response(ref s, 0);
            mLoginMode = false;
            if (rs == null)
                return null;

            return Handle_General_Login_Hive(rs);
        }

        /// <summary>
        /// Same flow and fields as fn_General_Login_Hive, sent under the fake login packet id and
        /// parsed by the same handler.
        /// </summary>
        public Res_General_Login_Hive fn_General_Login_HiveFake(Req_General_Login_Hive param)
        {
            // 재로긴 할때.
            mDualLogin = false;
            Disconnect();

            mLoginID = param.mVID;

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE);
            s.write(param.mVID);
            s.write(param.mVIDSessionKey);
            s.write(param.mUID);
            s.write(param.mOSType);
            s.write(param.mDeviceName);
            s.write(param.mDID);
            s.write(param.mLoginType);
            
            mUserIdx = 0;
            mLoginMode = true;
            PacketStream rs = request_response(ref s, 0);
            mLoginMode = false;
            if (rs == null)
                return null;

            return Handle_General_Login_Hive(rs);
        }

        /// <summary>
        /// On SUCCESS it stores, in this order, what later requests depend on: user index, session
        /// key and both sequence counters. The new-account flag follows, and the dual-login flag is
        /// cleared.
        /// </summary>
        Res_General_Login_Hive Handle_General_Login_Hive(PacketStream r)
        {
            Res_General_Login_Hive rb = new Res_General_Login_Hive();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            mUserIdx = r.readLong();
            mSessionKey = r.readString();
            mSequenceID_Request = r.readInt();
            mSequenceID_Response = r.readInt();
            rb.mNewAccount = r.readByte(); // 로긴 계정이 새로 생성된 계정인지 나타내는 Flag (0:정상, 1:새로 생성된 계정)
            mDualLogin = false;

            return rb;
        }

        /// <summary>
        /// Lets the caller see that INVALID_SESSION was received and that sends are blocked.
        /// </summary>
        public bool fn_GetDualLogin()
        {
            return mDualLogin;
        }

        // Game -----
        public Res_General_GetUserInfo fn_General_GetUserInfo()
        {
            // Game requests share one pattern. With no session they return INVALID_SESSION
            // locally. Otherwise they send the user index and session key first, then any
            // parameters, with the user index also set in the packet header.
            if (IsExistSessionKey() == false)
            {
                return new Res_General_GetUserInfo { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_GETUSERINFO);
            s.write(mUserIdx);
            s.write(mSessionKey);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_GetUserInfo(rs);
        }
        Res_General_GetUserInfo Handle_General_GetUserInfo(PacketStream r)
        {
            Res_General_GetUserInfo rb = new Res_General_GetUserInfo();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            rb.mName = r.readString();
            rb.mRuby = r.readInt();
            rb.mGameMoney = r.readInt();
            rb.mActivePCID = r.readInt();
            rb.mVIPLevel = r.readInt();
            rb.mPresentCharID = r.readInt();
            rb.mPresentPreset = r.readShort();

            // Keeps the active character id for later requests such as the money info request.
            mPCID = rb.mActivePCID;

            return rb;
        }

        /// <summary>
        /// Returns the account's characters; the reply is a count followed by that many
        /// fixed-layout records.
        /// </summary>
        public Res_General_GetCharacterlist fn_General_GetCharacterlist()
        {
            if (IsExistSessionKey() == false)
            {
                return new Res_General_GetCharacterlist { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_GETCHARACTERLIST);
            s.write(mUserIdx);
            s.write(mSessionKey);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_GetCharacterlist(rs);
        }
        Res_General_GetCharacterlist Handle_General_GetCharacterlist(PacketStream r)
        {
            CharacterInfo ci = null;
            Res_General_GetCharacterlist rb = new Res_General_GetCharacterlist();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            int nCount = r.readInt();
            // A count of zero or less leaves the list empty.
            for (int i = 0; i < nCount; i++)
            {
                ci = new CharacterInfo();
                ci.mCharID = r.readInt();
                ci.mUseMaskID = r.readInt();
                ci.mLevel = r.readShort();
                ci.mExp = r.readInt();
                ci.mBadgeID = r.readInt();
                rb.mCharacterList.Add(ci);
            }

            return rb;
        }

        /// <summary>
        /// Selects a character. The reply carries only a result code, so on SUCCESS the id that was
        /// sent becomes mPCID.
        /// </summary>
        public ResBase fn_General_SelectCharacter(Req_General_SelectCharacter param)
        {
            if (IsExistSessionKey() == false)
            {
                return new ResBase { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_SELECTPLAYER);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(param.mCharID);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_SelectPlayer(rs, param.mCharID);
        }
        ResBase Handle_General_SelectPlayer(PacketStream r, int charID)
        {
            ResBase rb = new ResBase();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult == (int)ERROR.SUCCESS)
            {
                mPCID = charID;
            }

            return rb;
        }

        /// <summary>
        /// Requests a new name; the reply is only a result code.
        /// </summary>
        public ResBase fn_General_ChangeUserName(Req_General_ChangeUserName param)
        {
            if (IsExistSessionKey() == false)
            {
                return new ResBase { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_CHANGEUSERNAME);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(param.mUserNewName);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_ChangeUserName(rs);
        }
        ResBase Handle_General_ChangeUserName(PacketStream r)
        {
            ResBase rb = new ResBase();
            rb.mResult = r.readInt();
            checkResponse(rb);

            return rb;
        }

        /// <summary>
        /// Fetches another user's profile by index: summary fields, then a counted list of equipped
        /// items, then a counted list of skill ids.
        /// </summary>
        public Res_General_GetOtherUserInfo fn_General_GetOtherUserInfo(Req_General_GetOtherUserInfo param)
        {
            if (IsExistSessionKey() == false)
            {
                return new Res_General_GetOtherUserInfo { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_GETOTHERUSERINFO);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(param.mUserIdx);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_GetOtherUserInfo(rs);
        }
        Res_General_GetOtherUserInfo Handle_General_GetOtherUserInfo(PacketStream r)
        {
            Res_General_GetOtherUserInfo rb = new Res_General_GetOtherUserInfo();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            rb.mOtherUserInfo = new OtherUserPresetInfo();

            rb.mOtherUserInfo.mUserIdx = r.readLong();
            rb.mOtherUserInfo.mUserName = r.readString();
            rb.mOtherUserInfo.mCharID = r.readInt();
            rb.mOtherUserInfo.mLevel = r.readShort();
            rb.mOtherUserInfo.mMaskID = r.readInt();
            rb.mOtherUserInfo.mBadgeID = r.readInt();

            // Each item record has a fixed layout with three sub ability values, three random
            // ability id and value pairs and three installed jewel indexes, read in this
            // interleaved order.
            int nCount = r.readInt();
            for (int i = 0; i < nCount; i++)
            {
                ItemInfo_Equip ii = new ItemInfo_Equip();
                ii.mIdx = r.readLong();
                ii.mID = r.readInt();
                ii.mExp = r.readInt();
                ii.mLock = r.readByte();
                ii.mInstallPresetID = r.readByte();
                ii.mMainAbilityValue = r.readFloat();
                ii.mSubAbilityValue[0] = r.readFloat();
                ii.mSubAbilityValue[1] = r.readFloat();
                ii.mSubAbilityValue[2] = r.readFloat();
                ii.mRandomAbilityID[0] = r.readInt();
                ii.mRandomAbilityValue[0] = r.readFloat();
                ii.mRandomAbilityID[1] = r.readInt();
                ii.mRandomAbilityValue[1] = r.readFloat();
                ii.mRandomAbilityID[2] = r.readInt();
                ii.mRandomAbilityValue[2] = r.readFloat();
                ii.mReforgeID = r.readInt();
                ii.mSocketCnt = r.readByte();
                ii.mInstallJewelIdx[0] = r.readLong();
                ii.mInstallJewelIdx[1] = r.readLong();
                ii.mInstallJewelIdx[2] = r.readLong();
                rb.mOtherUserInfo.mListEquip.Add(ii);
            }

            // The skill ids follow the items as a second count and list.
            nCount = r.readInt();
            for (int i = 0; i < nCount; i++)
            {
                rb.mOtherUserInfo.mListSkill.Add(r.readInt());
            }

            return rb;
        }

        /// <summary>
        /// Also sends mPCID, which user info or character select sets; before either has run it is
        /// 0.
        /// </summary>
        public Res_General_GetMoneyInfo fn_General_GetMoneyInfo()
        {
            if (IsExistSessionKey() == false)
            {
                return new Res_General_GetMoneyInfo { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_GETMONEYINFO);
            s.write(mUserIdx);
            s.write(mSessionKey);
            s.write(mPCID);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_GetMoneyInfo(rs);
        }
        Res_General_GetMoneyInfo Handle_General_GetMoneyInfo(PacketStream r)
        {
            Res_General_GetMoneyInfo rb = new Res_General_GetMoneyInfo();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            // Currencies arrive in this order, unlike the user info reply, where ruby comes before
            // game money.
            rb.mGameMoney = r.readInt();
            rb.mRuby = r.readInt();
            rb.mFriendPoint = r.readInt();
            rb.mTopaz = r.readInt();
            rb.mGachaTicket = r.readInt();

            return rb;
        }

        /// <summary>
        /// VIP info request; the reply gives the level as a short and the experience as an int.
        /// </summary>
        public Res_General_GetVIPInfo fn_General_GetVIPInfo()
        {
            if (IsExistSessionKey() == false)
            {
                return new Res_General_GetVIPInfo { mResult = (int)ERROR.INVALID_SESSION };
            }

            PacketStream s = new PacketStream();
            s.MakePacket((short)Protocol.PACKET_GENERAL_GETVIPINFO);
            s.write(mUserIdx);
            s.write(mSessionKey);
            PacketStream rs = request_response(ref s, mUserIdx);
            if (rs == null)
                return null;

            return Handle_General_GetVIPInfo(rs);
        }
        Res_General_GetVIPInfo Handle_General_GetVIPInfo(PacketStream r)
        {
            Res_General_GetVIPInfo rb = new Res_General_GetVIPInfo();
            rb.mResult = r.readInt();
            checkResponse(rb);

            if (rb.mResult != (int)ERROR.SUCCESS)
            {
                return rb;
            }

            rb.mVIPLevel = r.readShort();
            rb.mVIPExp = r.readInt();

            return rb;
        }
    }
}

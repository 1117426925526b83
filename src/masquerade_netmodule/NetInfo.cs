/*
 * Holds per-connection network state: a TCP client, a stream over its socket, a 512 KB read buffer
 * with its fill count, and the last-traffic time. Packet carries a length, a message id and a
 * payload.
 */
using System;
using System.Net.Sockets;

namespace masquerade_netmodule
{
    public class MasqueradeNetStream : NetworkStream
    {
        public MasqueradeNetStream( Socket socket, bool ownsSocket )
            : base( socket, ownsSocket )
        {

        }
    }

    public class Packet
    {
        public int mLen = 0;
        public int mMsgID = 0;
        public byte[] mData = null;
    }

    public class NetInfo
    {
        public const int READ_BUFFER_SIZE = 1024 * 512;
        public const int LOGIN_SOCKET_TIME_OUT = 5000000;//连接超时
        public const int SOCKET_TIME_OUT = 5000;//发包超时
        public const int SOCKET_TIME_OUT_STRESS = 5000000;//压测时使用的连接超时
        public byte[] mRead_buffer = new byte[READ_BUFFER_SIZE];
        private int mLastPacketTime = 0;

        //TcpClient封装Socket，远程连接，获得流
        public TcpClient mTcp_client = null;
        public int mRead_size = 0;

        public MasqueradeNetStream mStream = null;

        public bool isPacketTimeover()
        {
            bool rvalue = true;//默认超时

            // SOCKET_TIME_OUT * 60 is 300000 ms, so this reports a timeout once 300 s pass without
            // updatePacketTime. Before the first update, mLastPacketTime is 0, so the check
            // measures time since system start.
            if (Environment.TickCount - mLastPacketTime < SOCKET_TIME_OUT * 60)
            {
                rvalue = false;
            }
            return rvalue;
        }

        public void updatePacketTime()
        {
            mLastPacketTime = Environment.TickCount;
        }
    }
}

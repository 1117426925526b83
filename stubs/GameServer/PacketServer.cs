// Game server stand-in: the TCP side (lobby and game server) in the game's own packet framing and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using masquerade_netmodule;

namespace GameServer
{
	public delegate void PacketHandler(PacketRequest q, PacketStream w);

	/// <summary>A decrypted request: its id, sequence, header user index, body reader and the account it was keyed for.</summary>
	public class PacketRequest
	{
		public short Id;
		public int Seq;
		public long HeaderUserIdx;
		public PacketStream Body;
		/// <summary>The account whose session key decrypted the request (null for unkeyed requests).</summary>
		public Account Account;
	}

	/// <summary>
	/// One TCP listener speaking NetSession's framing.
	/// Request on the wire: [int length][long user idx][Rijndael(short id, int sequence, fields)].
	/// Reply on the wire: [int length][byte transfer type][Rijndael(int length, short id, int sequence, fields)].
	/// All ints are big-endian (PacketStream.ConvertEndian). The key is empty for the ids NetSession's
	/// GetKey_Request/GetKey_Response list, else "&lt;sequence&gt;&lt;session key&gt;": the request
	/// sequence the client sent with, and for replies the account's response counter, which moves
	/// once per keyed reply exactly as the client's does.
	/// </summary>
	public class PacketServer
	{
		const int ReplyBufferSize = 512 * 1024;
		const int MaxRequestLength = 1024 * 1024;
		/// <summary>How far past the expected request sequence a keyed request is looked for.</summary>
		const int SequenceWindow = 16;

		// NetSession.GetKey_Request: requests sent with an empty key.
		static readonly HashSet<short> UnkeyedRequests = new HashSet<short>
		{
			(short)Protocol.PACKET_SYSTEM_PING, (short)Protocol.PACKET_SYSTEM_ECHO, (short)Protocol.PACKET_GENERAL_VERSIONCHECK,
			(short)Protocol.PACKET_GENERAL_SEQUENCESYNC, (short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY,
			(short)Protocol.PACKET_GENERAL_LOGIN_HIVE, (short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE,
			MSG_ID.CS_GET_GAMESERVER_INFO, MSG_ID.CS_GENERAL_CREATE_ACCOUNT, MSG_ID.CS_GENERAL_LOGIN,
			MSG_ID.CS_GENERAL_XIGNCODE_GET_SEED, MSG_ID.CS_GENERAL_XIGNCODE_CHECK_COOKIE, MSG_ID.CS_GENERAL_GET_APP_VERSION,
			MSG_ID.CS_GENERAL_USER_INGAME_PING, MSG_ID.CS_GENERAL_GET_VID_INFO_LIST, MSG_ID.CS_GENERAL_COMPLETE_FILE_DOWNLOAD,
			MSG_ID.CS_CHAT_GET_MESSAGE,
		};

		// NetSession.GetKey_Response: replies sent with an empty key (they don't move the response counter).
		static readonly HashSet<short> UnkeyedReplies = new HashSet<short>
		{
			(short)((short)Protocol.PACKET_SYSTEM_PING + 1), (short)((short)Protocol.PACKET_SYSTEM_ECHO + 1), (short)Protocol.PACKET_GENERAL_VERSIONCHECK_RES,
			(short)((short)Protocol.PACKET_GENERAL_SEQUENCESYNC + 1), (short)((short)Protocol.PACKET_GENERAL_ISVALIDSESSIONKEY + 1),
			(short)((short)Protocol.PACKET_GENERAL_LOGIN_HIVE + 1), (short)((short)Protocol.PACKET_GENERAL_LOGINFAKE_HIVE + 1),
			MSG_ID.SC_GET_GAMESERVER_INFO, MSG_ID.SC_GENERAL_CREATE_ACCOUNT, MSG_ID.SC_GENERAL_LOGIN,
			MSG_ID.SC_GENERAL_XIGNCODE_GET_SEED, MSG_ID.SC_GENERAL_XIGNCODE_CHECK_COOKIE, MSG_ID.SC_GENERAL_GET_APP_VERSION,
			MSG_ID.SC_GENERAL_USER_INGAME_PING, MSG_ID.SC_GENERAL_GET_VID_INFO_LIST, MSG_ID.SC_GENERAL_COMPLETE_FILE_DOWNLOAD,
			MSG_ID.SC_CHAT_GET_MESSAGE,
		};

		readonly GameServerHost _host;
		readonly string _name;
		readonly Dictionary<short, PacketHandler> _handlers = new Dictionary<short, PacketHandler>();
		readonly Dictionary<short, short> _replyIds = new Dictionary<short, short>();
		TcpListener _listener;
		Thread _thread;
		volatile bool _running;
		readonly List<TcpClient> _clients = new List<TcpClient>();

		public int Port { get; private set; }

		public PacketServer(GameServerHost host, string name)
		{
			_host = host;
			_name = name;
		}

		/// <summary>Adds a request handler; the reply id is the request id + 1 unless given. One handler per id.</summary>
		public void Register(short requestId, PacketHandler handler, short replyId = 0)
		{
			if (_handlers.ContainsKey(requestId))
				throw new InvalidOperationException(_name + ": request id " + requestId + " has two handlers");
			_handlers[requestId] = handler;
			_replyIds[requestId] = replyId != 0 ? replyId : (short)(requestId + 1);
		}

		/// <summary>
		/// Listens on 127.0.0.1. With shortPort the port must fit the short the version check sends
		/// it in (NetSession.getGameServerInfo reads it with readShort), so port 0 picks a free port
		/// up to 32767 instead of the system's ephemeral one.
		/// </summary>
		public void Start(int port, bool shortPort)
		{
			if (port == 0 && shortPort)
			{
				var rnd = new Random();
				for (int i = 0; _listener == null; i++)
				{
					var l = new TcpListener(IPAddress.Loopback, 20000 + rnd.Next(short.MaxValue - 20000));
					try { l.Start(); _listener = l; }
					catch (SocketException) { if (i > 200) throw; }
				}
			}
			else
			{
				if (shortPort && port > short.MaxValue)
					throw new ArgumentOutOfRangeException(nameof(port), "the game port is sent as a short: use 1-32767");
				_listener = new TcpListener(IPAddress.Loopback, port);
				_listener.Start();
			}
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_running = true;
			_thread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer." + _name };
			_thread.Start();
		}

		public void Stop()
		{
			_running = false;
			try { _listener?.Stop(); } catch (Exception) { }
			lock (_clients)
			{
				foreach (TcpClient c in _clients)
					try { c.Close(); } catch (Exception) { }
				_clients.Clear();
			}
		}

		void AcceptLoop()
		{
			while (_running)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (Exception) { break; }
				lock (_clients) _clients.Add(client);
				var t = new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer." + _name + ".Client" };
				t.Start();
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				client.NoDelay = true;
				NetworkStream stream = client.GetStream();
				byte[] lengthBytes = new byte[4];
				while (_running)
				{
					if (!ReadExactly(stream, lengthBytes, 0, 4))
						break;
					int length = PacketStream.ConvertEndian(BitConverter.ToInt32(lengthBytes, 0));
					if (length < 12 + 16 || length > MaxRequestLength)
					{
						_host.Log(_name + ": bad packet length " + length + ", closing");
						break;
					}
					byte[] packet = new byte[length];
					Array.Copy(lengthBytes, packet, 4);
					if (!ReadExactly(stream, packet, 4, length - 4))
						break;

					byte[] reply = Process(packet, length);
					if (reply == null)
					{
						// Nothing could be answered (no key fits): the client times out and re-syncs.
						break;
					}
					stream.Write(reply, 0, reply.Length);
				}
			}
			catch (IOException) { }
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			catch (Exception e)
			{
				_host.Log(_name + ": " + e);
			}
			finally
			{
				lock (_clients) _clients.Remove(client);
				client.Close();
			}
		}

		static bool ReadExactly(NetworkStream stream, byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int n = stream.Read(buffer, offset, count);
				if (n <= 0)
					return false;
				offset += n;
				count -= n;
			}
			return true;
		}

		byte[] Process(byte[] packet, int length)
		{
			long headerUserIdx = PacketStream.ConvertEndian(BitConverter.ToInt64(packet, 4));
			lock (_host.Sync)
			{
				PacketRequest q = Decrypt(packet, length, headerUserIdx);
				if (q == null)
				{
					_host.Log(_name + ": no key opens a request of " + length + " bytes (user idx " + headerUserIdx + ")");
					return null;
				}

				PacketHandler handler;
				short replyId;
				if (!_replyIds.TryGetValue(q.Id, out replyId))
					replyId = (short)(q.Id + 1);

				PacketStream w = new PacketStream();
				w.ParsePacket_Error(new byte[ReplyBufferSize]);
				w.writeInt(0); // length, filled in below
				w.writeShort(replyId);
				w.writeInt(q.Seq);
				if (_handlers.TryGetValue(q.Id, out handler))
				{
					long bodyStart = w.GetMemoryStream().Position;
					try
					{
						handler(q, w);
					}
					catch (Exception e) when (e is EndOfStreamException || e is IOException || e is ArgumentException)
					{
						// A request shorter or other than its fn_ writes: answered with an error, not dropped.
						_host.Log(_name + ": request id " + q.Id + " could not be read (" + e.Message + "), answered with error " + GameHandlers.UnhandledRequest);
						w.GetMemoryStream().Position = bodyStart;
						w.writeInt(GameHandlers.UnhandledRequest);
					}
				}
				else
				{
					_host.Log(_name + ": unhandled request id " + q.Id + ", answered with error " + GameHandlers.UnhandledRequest);
					w.writeInt(GameHandlers.UnhandledRequest);
				}
				_host.SaveState();
				int plainLength = w.getWriteLength();
				w.ResetPos();
				w.writeInt(plainLength);

				string key;
				if (UnkeyedReplies.Contains(replyId))
				{
					key = string.Empty;
				}
				else
				{
					Account a = q.Account;
					if (a == null)
					{
						_host.Log(_name + ": request id " + q.Id + " came unkeyed but its reply is keyed; not answered");
						return null;
					}
					key = a.ResponseSeq + a.SessionKey;
					a.ResponseSeq++;
				}

				byte[] encrypted = PacketStream.Encrypt(w.GetBuffer(), plainLength, key);
				byte[] reply = new byte[5 + encrypted.Length];
				Array.Copy(BitConverter.GetBytes(PacketStream.ConvertEndian(reply.Length)), reply, 4);
				reply[4] = 0; // transfer type: NetSession reads it and passes over it
				Array.Copy(encrypted, 0, reply, 5, encrypted.Length);
				return reply;
			}
		}

		PacketRequest Decrypt(byte[] packet, int length, long headerUserIdx)
		{
			PacketRequest q;
			// Unkeyed ids come with the empty key.
			q = TryDecrypt(packet, length, string.Empty);
			if (q != null && UnkeyedRequests.Contains(q.Id))
			{
				q.HeaderUserIdx = headerUserIdx;
				return q;
			}

			// Keyed ids: the header names the account, the request sequence is near the expected one.
			Account a = _host.FindAccount(headerUserIdx);
			if (a == null)
				return null;
			int from = Math.Max(1, a.NextRequestSeq - 2);
			for (int seq = from; seq <= a.NextRequestSeq + SequenceWindow; seq++)
			{
				q = TryDecrypt(packet, length, seq + a.SessionKey);
				if (q != null && q.Seq == seq && !UnkeyedRequests.Contains(q.Id))
				{
					a.NextRequestSeq = seq + 1;
					q.HeaderUserIdx = headerUserIdx;
					q.Account = a;
					return q;
				}
			}
			return null;
		}

		static PacketRequest TryDecrypt(byte[] packet, int length, string key)
		{
			byte[] plain;
			try
			{
				using (var rijndael = PacketStream.GetRijndaelManaged(key))
				using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
				{
					plain = decryptor.TransformFinalBlock(packet, 12, length - 12);
				}
			}
			catch (CryptographicException)
			{
				return null;
			}
			if (plain.Length < 6)
				return null;

			PacketStream r = new PacketStream();
			r.ParsePacket_Error(plain);
			var q = new PacketRequest();
			q.Id = r.readShort();
			q.Seq = r.readInt();
			q.Body = r;
			return q;
		}
	}
}

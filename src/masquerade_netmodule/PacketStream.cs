/*
 * Builds and parses binary frames in which every integer and float is byte-reversed on write and
 * on read, and strings and byte arrays carry a 4-byte length prefix. Sending runs MakePacket, then
 * the write or writeX calls, then SetSequence, then FlushPacket, which encrypts the plaintext and
 * frames it with a length and a user index. Receiving runs ParsePacket, which reads a 10-byte
 * header, then the read or readX calls in the sender's field order. One MemoryStream over mBuffer
 * serves both the reader and the writer, so every call moves the same position.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Obfuscation;

namespace masquerade_netmodule
{
	public class PacketStream
	{
		/// <summary>
		/// Filled from the first 4 bytes by ParsePacket and zeroed by MakePacket; FlushPacket
		/// writes the outbound length into the buffer without updating this field.
		/// </summary>
		public int mPacketLen;
		public short mPacketId;
		/// <summary>
		/// Set only by ParsePacket; outbound sequence ids go straight into the buffer through
		/// SetSequence.
		/// </summary>
		public int mSeqID;
		/// <summary>
		/// FlushPacket writes this as 8 bytes at offset 4 of every outbound frame, so set it with
		/// SetUserIdx before flushing.
		/// </summary>
		public long mUserIdx;

		/// <summary>
		/// Backing array of ms: 8192 bytes for outbound packets, the caller's own array for inbound
		/// ones. Its length, not the amount written, bounds every read and write.
		/// </summary>
		private byte[] mBuffer;
		private MemoryStream ms;
		private BinaryReader br;
		private BinaryWriter bw;
		/// <summary>
		/// EncryptPacket passes this to Encrypt, so SetKey must run before FlushPacket.
		/// </summary>
		private string mEncryptKey = String.Empty;
		
		public PacketStream()
		{
		}
		
		
		/// <summary>
		/// Copies at most 16 UTF-8 bytes of the key into a zeroed 16-byte array. A 20-byte key
		/// keeps its first 16 bytes, and a 5-byte key leaves bytes 5 to 15 zero. The same array is
		/// used as both key and IV, with a 128-bit block in CBC mode and PKCS7 padding.
		/// </summary>
		public static RijndaelManaged GetRijndaelManaged(String key)
		{
			byte[] keyArray = new byte[16];
			byte[] secretKeyBytes = Encoding.UTF8.GetBytes(key);
			Array.Copy(secretKeyBytes, keyArray, Math.Min(keyArray.Length, secretKeyBytes.Length));

			return new RijndaelManaged
			{
				Mode = CipherMode.CBC,
				Padding = System.Security.Cryptography.PaddingMode.PKCS7,
				KeySize = 128,
				BlockSize = 128,
				Key = keyArray,
				IV = keyArray,
			};
		}


		/// <summary>
		/// Encrypts the first size bytes in one TransformFinalBlock call. PKCS7 always adds
		/// padding, so a 10-byte input gives 16 bytes and a 16-byte input gives 32.
		/// </summary>
		public static byte[] Encrypt(byte[] originalStrAsBytes, int size, string strKey)
		{			
			RijndaelManaged myRijndael = GetRijndaelManaged(strKey);
			ICryptoTransform decryptor = myRijndael.CreateEncryptor();
			byte[] encryptedStrAsBytes = decryptor.TransformFinalBlock(originalStrAsBytes, 0, size);
			return encryptedStrAsBytes;
		}


		/// <summary>
		/// Skips the first 5 bytes of the input and decrypts the remaining size minus 5 bytes. A
		/// count below zero, a count that is not a multiple of 16, or bad padding makes
		/// TransformFinalBlock throw.
		/// </summary>
		public static byte[] Decrypt(byte[] encryptedStrAsBytes, int size, string strKey)
		{
			RijndaelManaged myRijndael = GetRijndaelManaged(strKey);
			ICryptoTransform decryptor = myRijndael.CreateDecryptor();

			byte[] originalStrAsBytes = decryptor.TransformFinalBlock(encryptedStrAsBytes, 5, size-5);
			return originalStrAsBytes;
		}
	
		/// <summary>
		/// Reverses the byte order whatever the host's endianness, so applying it twice restores an
		/// integer; on a little-endian host 0x0102 becomes 0x0201. Each overload below does the
		/// same for its own width, and any exception gives 0.
		/// </summary>
		public static Int16 ConvertEndian(Int16 val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToInt16(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public static UInt16 ConvertEndian(UInt16 val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToUInt16(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}
		
		public static int ConvertEndian(int val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToInt32(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public static UInt32 ConvertEndian(UInt32 val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToUInt32(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public static Int64 ConvertEndian(Int64 val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToInt64(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public static UInt64 ConvertEndian(UInt64 val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToUInt64(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		/// <summary>
		/// Floats travel as reversed raw bytes; readFloat reverses them again after
		/// BinaryReader.ReadSingle to rebuild the value.
		/// </summary>
		public static float ConvertEndian(float val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToSingle(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public static double ConvertEndian(double val)
		{
			byte[] data = BitConverter.GetBytes(val);
			Array.Reverse(data);
			try
			{
				val = BitConverter.ToDouble(data, 0);
			}
			catch (Exception)
			{
				val = 0;
			}
			return val;
		}

		public void SetKey(string key)
		{
			mEncryptKey = key;
		}

		/// <summary>
		/// 전송 패킷 암호화 ( 패킷 전송 바로 직전에 호출될 것 )
		/// </summary>
		private bool EncryptPacket()
		{
			// Encrypts everything from offset 0 up to the current position and writes the
			// ciphertext from offset 12, which leaves room for the 4-byte length and 8-byte user
			// index that FlushPacket adds. Any exception, including ciphertext that runs past the
			// 8192-byte buffer, makes it return false.
			try
			{
				byte[] encrypted_bytes = Encrypt(mBuffer, (int)ms.Position, mEncryptKey);

				bw.Seek(12, SeekOrigin.Begin);
				bw.Write(encrypted_bytes);
			}
			catch (IOException ) {
				return false;
			}
			catch (Exception ) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads a 4-byte length, a 2-byte id and a 4-byte sequence id, each byte-reversed, and
		/// leaves the position at 10 for the readX calls. A buffer shorter than 6 bytes returns
		/// false and keeps the previous stream. A buffer of 6 to 9 bytes passes the check, but then
		/// a header read throws EndOfStreamException.
		/// </summary>
		public bool ParsePacket(byte[] buffer)
		{
			if (buffer.Length < 6)
			{
				return false;
			}
			this.mBuffer = buffer;

			ms = new MemoryStream(mBuffer);
			br = new BinaryReader(ms);

			//packet length
			mPacketLen = ConvertEndian(br.ReadInt32());

			//packet id
			mPacketId = ConvertEndian(br.ReadInt16());

			// sequence id
			mSeqID = ConvertEndian(br.ReadInt32());

			return true;
		}
		
		/// <summary>
		/// 네트워크 에러 패킷
		/// </summary>
		public bool ParsePacket_Error(byte[] buffer)
		{
			// Wraps the buffer in a reader and a writer at position 0 without reading any header,
			// so the caller reads from the first byte; it always returns true.
			mBuffer = buffer;
			ms = new MemoryStream(mBuffer);
			br = new BinaryReader(ms);
			bw = new BinaryWriter(ms);
			
			return true;
		}		

		public void ResetPos()
		{
			// The reader and writer share ms, so the next read or write also starts at offset 0.
			bw.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// Overwrites the 4-byte placeholder that MakePacket wrote at offset 2, just after the
		/// 2-byte id, then restores the position so later writes continue where they left off. Call
		/// it before FlushPacket, because after flushing offset 2 lies inside the length and user
		/// index header.
		/// </summary>
		public bool SetSequence(int sequence_id)
		{
			long position = ms.Position;

			bw.Seek(2, SeekOrigin.Begin);
			bw.Write(ConvertEndian(sequence_id));
			bw.Seek((int)position, SeekOrigin.Begin);

			return true;
		}

		public void SetUserIdx(long user_idx)
		{
			mUserIdx = user_idx;
		}

		/// <summary>
		/// Calls GameUIMgr first, then starts a new 8192-byte buffer holding the reversed id at
		/// offset 0 and a zero sequence placeholder at offset 2, leaving the position at 6. A
		/// MemoryStream over a fixed array cannot grow, so a body that would pass 8192 bytes makes
		/// the write throw.
		/// </summary>
		public bool MakePacket(Int16 packet_id)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.StartServerConnect(packet_id);

			mBuffer = new byte[8192];
			ms = new MemoryStream(mBuffer);
			bw = new BinaryWriter(ms);
			mPacketLen = 0;
			mPacketId = packet_id;

			bw.Write(ConvertEndian(mPacketId));	
			bw.Write(ConvertEndian(0));
			// sequence_id는 전송할 때 채워 넣는다.

			return true;
		}

		/// <summary>
		/// Copies mBuffer.Length bytes from data, so data must be at least as long as the current
		/// buffer or Array.Copy throws. It then moves the shared position to pos.
		/// </summary>
		public bool CopyPacketData(byte[] data, int pos)
		{
			Array.Copy(data, mBuffer, mBuffer.Length);
			ms.Position = pos;

			return true;
		}

		/// <summary>
		/// The order matters: the ciphertext goes in from offset 12 first, and the end position is
		/// then stored as the total length at offset 0, with the user index at offset 4. For
		/// example, a 6-byte header plus 10 body bytes is 16 plaintext bytes; PKCS7 pads that to
		/// 32, the frame ends at 12 + 32 = 44, and 44 is written as the length.
		/// </summary>
		public bool FlushPacket()
		{
			EncryptPacket();

			long position = ms.Position;
				
			bw.Seek(0, SeekOrigin.Begin);
			bw.Write(ConvertEndian((int)position));

			bw.Write(ConvertEndian(mUserIdx));

			bw.Seek((int)position, SeekOrigin.Begin);

			return true;
		}

		//------ Accessor Methods -------
		public byte[] GetBuffer() { return mBuffer; }
		
		public void GetBytes(byte[] dst)
		{
			// Copies the shorter of the two lengths, so a small dst receives a truncated copy and
			// a larger dst keeps its existing tail bytes.
			Array.Copy(mBuffer, dst, Math.Min(mBuffer.Length, dst.Length));
		}

		public MemoryStream GetMemoryStream()
		{
			return ms;
		}

		public int getWriteLength()
		{
			// Before FlushPacket this is the plaintext length so far; after it, the full frame
			// length including the 12-byte header.
			return (int)ms.Position;
		}

		public int getPacketLen()
		{
			return mPacketLen;
		}

		public short getPacketId()
		{
			return mPacketId;
		}

		// Set methods
		public PacketStream writeByte(byte arg)
		{
			bw.Write(arg);

			return this;
		}

		public PacketStream writeShort(short arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream writeInt(int arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream writeLong(long arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream writeDouble(double arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream writeFloat(float arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream writeBytes(byte[] arg)
		{ 
			// The prefix is a reversed 4-byte length, the layout readBinary and read(out byte[])
			// expect; a null array throws on arg.Length.
			bw.Write(ConvertEndian(arg.Length));
			bw.Write(arg);

			return this;
		}

		public PacketStream writeString(string arg)
		{
			// The prefix counts UTF-8 bytes, not characters, so "é" writes a length of 2; a null
			// string throws in Encoding.GetBytes, unlike write(string).
			byte[] src = Encoding.UTF8.GetBytes(arg);
			bw.Write(ConvertEndian(src.Length));
			bw.Write(src);

			return this;
		}

		public PacketStream write(byte arg)
		{
			bw.Write(arg);

			return this;
		}

		public PacketStream write(Int16 arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream write(Int32 arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream write(Int64 arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream write(double arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream write(float arg)
		{
			bw.Write(ConvertEndian(arg));

			return this;
		}

		public PacketStream write(byte[] arg)
		{
			bw.Write(ConvertEndian(arg.Length));
			bw.Write(arg);

			return this;
		}

		public PacketStream write(string arg)
		{
			// Null and empty strings both produce only a zero length prefix, so the reader cannot
			// tell them apart and readString returns String.Empty for both.
			if( arg != null)
			{
				byte[] src = Encoding.UTF8.GetBytes(arg);
				bw.Write(ConvertEndian(src.Length));
				if (src.Length > 0)
				{
					bw.Write(src);
				}
			}
			else
			{
				bw.Write(ConvertEndian((int)0));
			}

			return this;
		}

		// Get methods using BinaryReader
		public byte readByte()
		{
			return br.ReadByte();
		}

		public Int16 readShort()
		{
			Int16 res = br.ReadInt16();
			return ConvertEndian(res);
		}

		public Int32 readInt()
		{
			Int32 res = br.ReadInt32();
			return ConvertEndian(res);
		}

		public Int64 readLong()
		{
			Int64 res = br.ReadInt64();
			
			return ConvertEndian(res);
		}

		public float readFloat()
		{
			float res = br.ReadSingle();
			
			return ConvertEndian(res);
		}

		public double readDouble()
		{
			double res = br.ReadDouble();
			
			return ConvertEndian(res);
		}

		public byte[] readBinary()
		{
			// ReadBytes returns fewer bytes than the prefix asks for when the buffer ends early,
			// and does not throw.
			Int32 size = br.ReadInt32();
			size = ConvertEndian(size);

			return br.ReadBytes(size);
		}

		public string readString()
		{
			Int32 size = br.ReadInt32();
			size = ConvertEndian(size);			

			// A zero or negative length reads no bytes and returns String.Empty, leaving the
			// position just after the 4-byte prefix.
			if (size > 0) {
				byte[] temp = br.ReadBytes(size);
				return Encoding.UTF8.GetString(temp);
			}

			return String.Empty;
		}

		public PacketStream read(out byte arg)
		{
			arg = br.ReadByte();

			return this;
		}

		public PacketStream read(out Int16 arg)
		{
			arg = br.ReadInt16();
			arg = ConvertEndian(arg);
			
			return this;
		}

		public PacketStream read(out Int32 arg)
		{
			arg = br.ReadInt32();
			arg = ConvertEndian(arg);
			
			return this;
		}

		public PacketStream read(out Int64 arg)
		{
			arg = br.ReadInt64();
			arg = ConvertEndian(arg);
			
			return this;
		}

		public PacketStream read(out float arg)
		{
			arg = br.ReadSingle();
			arg = ConvertEndian(arg);
			
			return this;
		}

		public PacketStream read(out double arg)
		{
			arg = br.ReadDouble();
			arg = ConvertEndian(arg);
			
			return this;
		}

		public PacketStream read(out byte[] arg)
		{
			Int32 size = br.ReadInt32();
			size = ConvertEndian(size);

			arg = br.ReadBytes(size);
			return this;
		}

		public PacketStream read(out string arg)
		{
			// Unlike readString, this passes the length straight to ReadBytes, so a negative
			// length throws ArgumentOutOfRangeException and zero gives an empty string.
			Int32 size = br.ReadInt32();
			size = ConvertEndian(size);

			byte[] temp = br.ReadBytes(size);
			arg = Encoding.UTF8.GetString(temp);

			return this;
		}
	};
}

/*
 * not thread safe 
 * be careful
 * 
 * */
 
using System;
using System.IO;
using System.Text;
using UnityEngine;
using RennoTo;
using RennoTo.Util;

namespace RennoTo.Net{
	/// <summary>
	/// Growable byte buffer with separate read and write positions, used both to build outgoing
	/// data and to collect received bytes for decoding.
	/// </summary>
	public class KByteStream{
		protected byte[] bits=null;
		/// <summary>
		/// Bytes in [readIdx, writeIdx) are unread; startIdx marks where live data begins while
		/// CheckCap compacts or grows the array.
		/// </summary>
		protected int startIdx = 0;
		protected int writeIdx = 0;
		protected int readIdx = 0;

		protected int _overCap=2048;
		/// <summary>
		/// Growth increment: each growth adds it to size and then doubles it, so a capacity of 8192
		/// grows to 16384, then to 32768.
		/// </summary>
		protected int lastOverCap=2048;
		protected int size = 8192;
		protected Endian _endian = Endian.LITTLE_ENDIAN;
		/// <summary>
		/// Shared scratch space for ReadInt, ReadShort and ReadByte().
		/// </summary>
		protected byte[] readCache= new byte[8];

		private static Endian SysEndian;

		public KByteStream(){
			Init(size);
		}
		public KByteStream(int cap){
			if(cap<=0){
				cap = size;
			}
			Init (cap);
		}

		public KByteStream(MemoryStream mstream){
			byte[] bts = mstream.ToArray ();
			Init (bts);
		}
		public KByteStream(byte[] bytes){
			Init (bytes);
		}

		static KByteStream(){
			// If the first byte BitConverter produces for 0x55000000 is 0x55, the host stores the
			// high byte first, that is, it is big-endian.
			int i = 0x55000000;
			byte[] bs = BitConverter.GetBytes (i);
			if(bs[0] == 0x55 ){
				SysEndian = Endian.BIG_ENDIAN;
			}else{
				SysEndian = Endian.LITTLE_ENDIAN;
			}
		}
		protected int overCap{
			get{return _overCap;}
			set{ _overCap = lastOverCap = value;}
		}
		public static byte[] ConvertToByte(int v,Endian endian){
			byte[] ret = BitConverter.GetBytes(v);
			if(endian != SysEndian){
				RevertByte(ret);
			}
			return ret;
		}
		public static byte[] ConvertToByte(short v,Endian endian){
			byte[] ret = BitConverter.GetBytes(v);
			if(endian != SysEndian){
				RevertByte(ret);
			}
			return ret;
		}

		/// <summary>
		/// When the byte orders differ, the first bytes of src are reversed in place, so the
		/// caller's array is changed.
		/// </summary>
		public static int ReadInt(byte[] src, Endian endian){
			if(endian != SysEndian){
				RevertByte(src,0,4);
			}
			return BitConverter.ToInt32(src,0);
		}
		public static short ReadShort(byte[] src , Endian endian){
			if(endian != SysEndian){
				RevertByte(src,0,2);
			}
			return BitConverter.ToInt16(src,0);
		}
		public static void RevertByte(byte[] src, int offset =0, int count=-1){
			if(count<0){
				count = src.Length;
			}
			Array.Reverse(src, offset, count);
		}
		/// <summary>
		/// Each byte gets a leading space, so 0x0A, 0xFF gives " 0A FF".
		/// </summary>
		public static string ConvertByteToHexString(byte[] src, int offset, int count){
			byte b;
			string ret = string.Empty;
			for (int i = offset; i < offset+count; i++) {
				b = src[i];
				ret += string.Format(" {0:X2}", b);
			}
			return ret;
		}

		public Endian Endian{
			get{return _endian;}
			set{_endian = value;}
		}
		public byte[] BytesArray{
			get{return bits;}
		}
		public byte[] CopyUnReadBytes(){
			int len = writeIdx - readIdx;
			byte[] bts = new byte[len];
			Array.Copy (bits, readIdx, bts, 0, len);
			return bts;
		}
		/// <summary>
		/// Copies from index 0, so bytes that were already read but not yet compacted are included.
		/// </summary>
		public byte[] CopyWritedBytes(){
			byte[] bts = new byte[writeIdx];
			Array.Copy (bits, bts, writeIdx);
			return bts;
		}
		// read start index
		public int CurrentReadOffset{
			get{return readIdx;}
		}

		public int ReadableSize{
			get{return writeIdx - readIdx;}
		}

		public void SetReadStart(int n=0){
			readIdx = n;
		}

		public void ReadSkip(int n){
			InnerReadedN (n);
		}
		public byte ReadByte(){
			InnerReadByte (readCache, 0, 1);
			return readCache [0];
		}
		public int ReadInt(){
			InnerReadByte (readCache, 0, 4);
			return ReadInt (readCache, Endian);
		}
		public short ReadShort(){
			InnerReadByte (readCache, 0, 2);
			return ReadShort(readCache,Endian);
		}

		public string ReadString(int len=-1){
			return InnerReadString (len);
		}
		/// <summary>
		/// CheckCap runs before taking stream.bits because it may replace that array; the bytes are
		/// then copied straight into it and its write position is advanced.
		/// </summary>
		public void ReadByteToStream(KByteStream stream, int n){
			stream.CheckCap (n);
			byte[] bts = stream.bits;
			ReadByte (bts, stream.writeIdx, n);
			stream.WriteSkip (n);
		}
		/// <summary>
		/// A null dest is allocated as offset+count bytes, and a count of 0 or less means
		/// dest.Length. Callers make sure the bytes are readable first, as KBasePackMgr does
		/// through ReadableSize.
		/// </summary>
		public byte[] ReadByte(byte[] dest, int offset=0, int count=-1){
			if (dest == null) {
				if (count <= 0) return null;
				dest = new byte[count+offset];
			}
			if (count <= 0)
				count = dest.Length;

			InnerReadByte (dest, offset, count);
			return dest;
		}

		public void SetWriteStart(int n){
			writeIdx = n;
		}
		public void WriteSkip(int n){
			CheckCap (n);
			writeIdx += n;
		}
	 
		public void Write(int v){
			byte[] bs = ConvertToByte (v, Endian);
			Write (bs,0,-1);
		}
		public void Write(short s){
			byte[] bs = ConvertToByte (s, Endian);
			Write (bs,0,-1);
		}
		public void Write(string s){
			byte[] bs = UTF8Encoding.UTF8.GetBytes (s);
			Write (bs, 0, bs.Length);
		}

		public void Write(byte[] src, int offset=0, int len=-1){
			if (src == null )
				return;
			if (len < 0) {
				len = src.Length; 
			}
			InnerWriteByte (src, offset, len);
		}
		/// <summary>
		/// With all set to true, the whole written span from index 0 is copied, read bytes
		/// included; otherwise only the unread bytes are copied.
		/// </summary>
		public void Write(KByteStream bs, bool all = true){
			byte[] src = bs.bits;
			int offset = 0;
			int len = bs.writeIdx;
			if (!all) {
				offset = bs.readIdx;
				len = bs.ReadableSize;
			}
			Write (src, offset, len);
		}
		public void Write(byte b){
			InnerWriteByte (b);
		}
		public override string ToString ()
		{
			return UTF8Encoding.UTF8.GetString (bits, readIdx, ReadableSize);
		}
		public void DebugPrint(){
			string readHex = ConvertByteToHexString (bits, startIdx, writeIdx - startIdx);
			KDebug.Log ("KByteStream Debug Print: startIndex:{0} readIndex:{1} writeIndex:{2} SystemEndian:{3}\nHEX:\n{4}",this.startIdx,this.readIdx,this.writeIdx,SysEndian,readHex);
		}
		//----------------- protected zone --------------
		protected void Init(int size){
			Endian = Endian.LITTLE_ENDIAN;
			this.size = size;
			overCap = size;
			bits = new byte[size];
		}
		/// <summary>
		/// Uses src as the backing array and makes every byte of it readable.
		/// </summary>
		protected void Init(byte[] src) {
			this.size = src.Length;
			overCap = size;
			this.bits = src;
			writeIdx = size;
		}

		protected void InnerWriteByte(byte b){
			CheckCap (1);
			bits [writeIdx++] = b;
		}

		protected string InnerReadString(int len){
			string ret;
			if (len <= 0) {
				len = ReadableSize;
			}
			ret = UTF8Encoding.UTF8.GetString (bits, readIdx, len);
			InnerReadedN (len);
			return ret;
		}

		protected void InnerReadByte(byte[] dest, int offset, int count){
			Array.Copy (bits, readIdx, dest, offset, count);
			InnerReadedN( count);
		}
		protected void InnerReadedN(int count){
			readIdx += count;
			// Once everything is read, all indices return to 0, so the array is reused from the
			// start without copying.
			if (readIdx == writeIdx) {
				startIdx = readIdx = writeIdx = 0;
			}
		}
		//for Write(src ..)
		protected void InnerWriteByte(byte[] src, int offset, int len){
			// Reserving len up front lets the per-byte writes below find room without compacting
			// midway.
			CheckCap (len);
			for (int i = 0; i < len; i++) {
				Write (src [i + offset]);
			}
		}
		protected void CheckCap(int need) {
			if (writeIdx + need > size) {
				// Bytes already read are released first, so the live data is what is unread.
				startIdx = readIdx;
				// Example: size 8192, readIdx 6000, writeIdx 8000, need 500. The 2000 unread bytes
				// plus 500 fit, so those bytes move to index 0, reading resumes at 0 and writing
				// at 2000.
				if (writeIdx - startIdx + need > size ) {
					int oldSize = size;
					size += lastOverCap;
					lastOverCap *= 2;
					KDebug.Log ("KByteStream OverCap. oldSize:{0} new Size{1} nextIncrese:{2}",oldSize,size,lastOverCap);
					ResetSize (size);
					ResetIdx();
				} else {
					// free the progress buffer
					for (int i = 0; i < (writeIdx - startIdx); i++) {
						// This moves bits[startIdx..writeIdx) down to index 0.
						bits[i] = bits[i + startIdx];
					}
					ResetIdx ();
				}
			}
		}
		// set a new cahe with newsize 
		protected void ResetSize(int size) {
			this.size = size;
			byte[] newarray = new byte[size];
			// Only [startIdx, writeIdx) is copied to index 0, so ResetIdx must follow to shift the
			// indices to match.
			Array.Copy (bits,startIdx,newarray,0,writeIdx-startIdx);
			bits = newarray;
		}
		//set index to 0
		protected void ResetIdx() {
			readIdx -= startIdx;
			writeIdx -= startIdx;
			this.startIdx = 0;
		}
	}
}

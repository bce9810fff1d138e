using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Net.Sockets;
 
using RennoTo.Util;
using RennoTo.Core;

namespace RennoTo.Net{
	public class KSocket<T> : KBaseActionHandelr, ISocketHandler where T: IKPack{
		//extable member
		public bool DEBUG;
		//socket package to receive one frame
		public int PackCountPerFrame = 10;
		public int ReceiveTimeOut = 900;
		public int SendTimeOut = 10;
		public int BufferSize = 1024;
		public string host;
		public int port;

		public bool UseSyncSend = true;

		/// <summary>
		/// Text sent with Send(string) is ended with CRLF and encoded as UTF-8.
		/// </summary>
		public const string EOM = "\r\n";
		public const int SEND_TIME_SLICE= 25;

		protected TcpClient client;
		protected byte[] buffer;
		protected Thread thread;
		protected NetworkStream netStream;
		//
		protected KSocketStatus _status;
		protected KPackMgr<T> _packMgr;
		// main thread close
		protected bool flagThreadClose;
		// 钳住读线程最低时间
		protected float lastActiveTime;
		// 重置时间计时
		protected bool flagResetPeer;

		protected float delayConnectTime;

		#region LOCK
		protected Queue<Exception> exceptions;
		protected Queue<KSocketStatus> statusQueue;
		protected object _lock_exception;
		protected object _lock_status;



		#endregion LOCK

		#region thread send
		// used for thread send
		protected Thread t_send;
		protected Queue<SendQueueData> sendQueue = new Queue<SendQueueData>();
		private object _lock_ = new object();

		protected long t_send_begin;
		protected long t_send_sleep;
		protected SendQueueData sd;

		#endregion thread send
		public KSocket(){
			_status = KSocketStatus.Disconnected;
			exceptions = new Queue<Exception>();
			statusQueue = new Queue<KSocketStatus>();
			_lock_exception = new object();
			_lock_status = new object();
		}

		//-------------------exposed interface---------------
		public KPackMgr<T> packMgr{
			set{_packMgr = value;}
			get{return _packMgr;}
		}
		public bool IsConnected{
			get{
				return status == KSocketStatus.Connected;
			}
		}
		/// <summary>
		/// A negative delayTime connects at once. Otherwise the socket joins KSocketBehaviour's loop
		/// now, and LoopHalfSecond connects after the delay has counted down.
		/// </summary>
		public void Connect(float delayTime = -1){
			if(host == null || port <= 0){
				throw new Exception(" host ,port invalid!");
			}
			delayConnectTime = delayTime;
			if(delayTime<0){
				_ConnectToServer();
			}else{
				KSocketBehaviour.InitBehaviour();
				HookBehaviour(true);
			}
		}

		 
		public KSocketStatus status{
			get{
				return _status;}
			// Status changes are queued so HandlePack can report them on the main thread. The
			// status can be set from worker threads.
			protected set{
				if(_status != value){
					_status = value;
					switch(_status){
					case KSocketStatus.Connecting:
						HookBehaviour(true);
						break;
					case KSocketStatus.Disconnected:
						HookBehaviour(false);
						break;
					}
					lock(_lock_status){
						statusQueue.Enqueue(_status);
					}
				}
			}
		}
		public void Connect(string host, int port){
			this.host= host;
			this.port = port;
			Connect();
		}
		public void Close(){
			if(client==null){
				// Already closed here; a close flagged later by the reader still ends Disconnected.
				status = KSocketStatus.Disconnected;
				return;
			}
			try{
				client.Close();
			}catch(Exception ex){
				HandleException(ex);
			}finally{
				netStream = null;
				client = null;
				// This runs even when Close throws, so the socket always ends up Disconnected.
				status = KSocketStatus.Disconnected;
			}
			SocketClosed();
		}
		public virtual void SocketClosed(){
		}

		public void Send(string data){
			byte[] bs = UTF8Encoding.UTF8.GetBytes(data+EOM);
			Send (bs);
		}
		
		public void Send(IKCommand cmd){
			// A pack manager that returns null hands encoding over to the command itself.
			byte[] bs = packMgr.EncodeToSend(cmd);
			if(bs == null){
				bs = cmd.EncodeToSend();
			}
			Send (bs);
		}
		public virtual void Send(byte[] data){
			try {
				if(IsConnected && data!=null && data.Length>0){
					if(UseSyncSend){
						SyncSend(data);
					}else{
						AsyncSend(data);
					}
				}
			}catch(Exception ex){
				HandleException(ex);
				Close();
			}
		}
	 
		protected void SyncSend(byte[] data){
			if(netStream.CanWrite){
				if(DEBUG) {
					string s =KUtil.Hex2Str(data,0,-1);
					KDebug.Log("Socket Send :" + s);
				}
				netStream.Write (data, 0, data.Length);
				netStream.Flush ();
			}else{
				KDebug.Log("Socket Send : failed");
				Close();
			}
		}

		//---------------------------------------  do in Main UI thread------------------------------------

		public virtual void LoopHalfSecond(){
			// Counts down in 0.5s steps. The value keeps falling while it stays at or above -0.01,
			// so a reconnect fires only on the first tick that reaches 0 or below.
			if(delayConnectTime>= -0.01f){
				delayConnectTime-=0.5f;
				if(delayConnectTime<=0 && status == KSocketStatus.Disconnected){
					KDebug.Log("Reconnectiong ...");
					_ConnectToServer();
				}
			}
		}
		public void LoopUpdate(){
			HandlePack();
		}
		protected void HandlePack(){
			//handle socket status change
			lock (_lock_status) {
				while (statusQueue.Count>0) {
					KSocketStatus s = statusQueue.Dequeue();
					SendActionToHander(KNetConst.AC_SOCKET_STATUS_CHANGED,s);
				}
			}
			// 处理异常
			lock (_lock_exception) {
				while(exceptions.Count>0){
					HandleException(exceptions.Dequeue());
				}
			}
			// Worker threads only set this flag, and the actual Close runs here on the main
			// thread.
			if(flagThreadClose){
				flagThreadClose = false;
				Close();
			}
			if(!IsConnected){
				return;
			}
			// socket keep clive
			CheckPeer ();

			try{
				int count = 0;
				// At most PackCountPerFrame packs are handled per frame, and the rest wait for
				// later frames.
				while(count<PackCountPerFrame){
					T pack = packMgr.PopPack();
					if(pack != null){
						ProcessPack(pack);
						count++;
					}else{
						break;
					}
				}
			}catch(Exception e){
				HandleException(e);

			}
		}

		// after send or read , reset ,
		protected void T_ResetPeer(){
			flagResetPeer = true;
		}
		// kill the thread by client, if we do not have cmd actived within ReceiveTimeOut time, time measured by client
		protected void CheckPeer(){
			if(flagResetPeer){
				lastActiveTime = UnityEngine.Time.realtimeSinceStartup;
				flagResetPeer = false;
				return;
			}
			// A peer packet is sent at 80% of ReceiveTimeOut. For example, with 900s it goes out
			// after 720s of no reads.
			if(UnityEngine.Time.realtimeSinceStartup - lastActiveTime > ReceiveTimeOut*0.8){
				lastActiveTime = UnityEngine.Time.realtimeSinceStartup;
				//quest for peer , if peer do not response, the thread will be closed
				//if quest peer is too aarly, it may be sent before a normal data package
				// that will confuse the server, so we need check it befire everty send
				SendPeer();
			}
		}

		protected virtual void SendPeer(){
		}
		protected void NoMainClose(){
			status = KSocketStatus.Disconnecting;
			flagThreadClose = true;
		}


		protected virtual void ProcessPack(T pack){
			SendActionToHander(KNetConst.AC_SOCKET_PACKAGE_RECEIVED, pack);
		}

		//-----------------------------------------  thread method ---------------------------------
		protected void _ConnectToServer(){
			KSocketBehaviour.InitBehaviour();
			try{
				status = KSocketStatus.Connecting;
				client = new TcpClient();
				// The timeouts are given in seconds and converted to milliseconds here.
				client.ReceiveTimeout = ReceiveTimeOut*1000;
				client.SendTimeout = SendTimeOut*1000;
				if(buffer == null){
					buffer = new byte[BufferSize];
				}
				thread = new Thread(T_ThreadRun);
				thread.Start();
			}catch(Exception ex){
				HandleException(ex);
				Close();
			}
		}

		protected void T_ThreadRun () {
			try{
				client.Connect(host, port);
				netStream = client.GetStream();
				status = KSocketStatus.Connected;
				int read = 0;
				do{
					// The buffer is cleared because PackBuffer receives only the read bytes.
					Array.Clear(buffer, 0, BufferSize);
					// Read returns 0 when the server closes the connection, which ends the loop.
					read = netStream.Read(buffer,0,BufferSize);
					if(DEBUG){
						KDebug.Log("Socket Rec:"+read+"Bytes : "+KByteStream.ConvertByteToHexString(buffer,0,read));
					}
					if(read > 0){
						packMgr.PackBuffer(buffer,0,read);
					}
					// read once means all the server data pack is sended in this time,
					// so reset client clock
					T_ResetPeer ();
				}while(read > 0);
			}catch(Exception ex){
				lock(_lock_exception){
					exceptions.Enqueue(ex);
				}
			}
			// This runs on the worker thread after any exit, so it only flags the close for the
			// main thread.
			NoMainClose ();
		}

		protected void HandleException(Exception ex){
			SendActionToHander(KNetConst.AC_SOCKET_EXCEPTION, ex);
		}
		
		protected void HookBehaviour(bool hook){
			KSocketBehaviour.getInstance().ManageISocket(this,hook);
		}

		#region AsyncSend
		protected void AsyncSend(byte[] data){
			CheckSendThread();
			lock (_lock_) {
				sendQueue.Enqueue(new SendQueueData(data));
			}
		}
		protected void CheckSendThread(){
			if(t_send == null || !t_send.IsAlive){
				t_send = new Thread(new ThreadStart(T_ThreadSend));
				t_send.Start();
			}
		}
		protected void T_ThreadSend(){
			try{
				while(IsConnected){
					t_send_begin =  DateTime.Now.Ticks;
					lock(_lock_){
						if(sendQueue.Count >0){
							sd = sendQueue.Dequeue();
						}else{
							sd = null;
						}
					}
					if(sd!=null){
						SyncSend(sd.data);
					}
					// Each loop iteration is padded to SEND_TIME_SLICE ms. A 10ms send sleeps for
					// 15ms. The loop ends once the socket is no longer connected.
					t_send_sleep = SEND_TIME_SLICE - (DateTime.Now.Ticks - t_send_begin) / TimeSpan.TicksPerMillisecond;
					if(t_send_sleep >0){
						Thread.Sleep((int)t_send_sleep);
					}
				}
			}catch(Exception){
				NoMainClose();
			}
			t_send = null;
		}
		#endregion AsyncSend

	}
}

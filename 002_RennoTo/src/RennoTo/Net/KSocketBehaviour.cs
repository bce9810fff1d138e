/*
 * Runs socket loops on Unity's main thread. A single GameObject, created on demand by
 * InitBehaviour and kept across scene loads, holds a list of ISocketHandler. Update calls
 * LoopUpdate on each one every frame, and InvokeRepeating calls LoopHalfSecond every 0.5 seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RennoTo.Util;

//test gameobject loop for unity ui thread system
namespace RennoTo.Net{

	/// <summary>
	/// One queued outgoing buffer for KSocket's background send thread.
	/// </summary>
	public class SendQueueData{
		public byte[] data;
		public SendQueueData(byte[] data){
			this.data = data;
		}
	}

	//singleton
	class KSocketBehaviour : MonoBehaviour{
		private const string NAME = "Privetor_LAB_SOCKET_BEHAVIOUR";
		private static KSocketBehaviour _instance = null;


		protected List<ISocketHandler> list = new List<ISocketHandler>();
		private int lidx;
		private int hidx;
		public static void InitBehaviour(){
			if (_instance == null) {
				GameObject go = new GameObject(NAME);
				_instance = go.AddComponent<KSocketBehaviour>();
			}
		}
		/// <summary>
		/// Returns null until InitBehaviour has run, which is why KSocket calls InitBehaviour
		/// before hooking.
		/// </summary>
		public static KSocketBehaviour getInstance(){
			return _instance;
		}
		
		
		// Use this for initialization
		void Start () {
			DontDestroyOnLoad(this);
			InvokeRepeating("DoInvoke", 0.5f, 0.5f);
		}
		
		void OnEnable () {
		}
		
		void OnDisable () {
		}
		void OnDestroy () {
		}
		void Update () {
			DoLoop();
		}
		protected void AddISocket (ISocketHandler socket) {
			// A socket is listed at most once.
			if(!list.Contains(socket)){
				list.Add(socket);
			}
		}
		protected void RemoveISocket (ISocketHandler socket) {
			if(list.Contains(socket)){
				list.Remove(socket);
			}
		}
		protected void DoLoop(){
			for(lidx = 0; lidx< list.Count ; lidx++){
				list[lidx].LoopUpdate();
			}
		}
		protected void DoInvoke(){
			for(lidx = 0; lidx< list.Count ; lidx++){
				list[lidx].LoopHalfSecond();
			}
		}
		public void ManageISocket(ISocketHandler socket, bool hook){
			if(hook){
				AddISocket(socket);
			}else{
				AddISocket(socket);
			}
		}
		
	}

}

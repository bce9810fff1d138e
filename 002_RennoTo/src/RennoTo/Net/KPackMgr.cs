/*
 * Holds decoded packs in a queue that a producer fills with PushPack and consumers drain with
 * PopPack, both under one lock, so KSocket's reader thread and the main thread can share it.
 * KPackStatusMgr tracks the current decoding step and the byte count each step needs.
 */
using RennoTo;
using System.Collections;
using System.Collections.Generic;
namespace RennoTo.Net{
	//预处理每个服务器，返回包， 解析所有数据也在这里
	public abstract class KPackMgr<T> where T: IKPack{

		protected Queue<T> packs;

		protected int packCacheSize =10;

		private object _lock_ = new object();
		
		public KPackMgr (int packCacheSize = 10){
			this.packCacheSize = packCacheSize;
			packs = new Queue<T>();
		}
		//implemented by subclass
		public abstract void PackBuffer(byte[] buffer, int offset, int length);

		public virtual T NullPack(){
			return default(T);
		}

		//called by upper user (ksocket)
		public virtual byte[] EncodeToSend(IKCommand cmd){
			return null;
		}

		public virtual IKPack DecodeByte(byte[] buffer, int offset, int length){
			return null;
		}

		public int packCount{
			get{
				return packs!=null?packs.Count:0;
			}
		}
		public T PopPack(){
			lock (_lock_) {
				if(packCount>0){
					return packs.Dequeue();
				}else{
					// An empty queue yields NullPack, which is default(T) unless overridden;
					// KSocket's per-frame loop stops when it gets null.
					return NullPack();
				}
			}
		}
		
		protected void PushPack(T pack){
			lock (_lock_) {
				packs.Enqueue(pack);
			}
		}
		protected void Test(){
			T pk = PopPack();
			PushPack(pk);
		}
	}
	public class KPackStatusMgr{
		protected int _curStep;
		protected int _maxStep;
		//传过来的数据在1－当前Step范围内的数目
		protected int[] _stepSize;

		public KPackStatusMgr (){
		}
		
		public int MaxStep{
			get{return _maxStep;
			}
			set{
				// Reassigning MaxStep discards all step sizes.
				_maxStep = value;
				_stepSize = new int[_maxStep];
			}
		}
		
		public int CurStep{
			get{return _curStep;
			}
		}

		public void ResetStep(){
			_curStep = 0;
		}
		/// <summary>
		/// Reaching MaxStep wraps to 0: with MaxStep 2, step 1 plus 1 gives 0, which marks the pack
		/// as finished.
		/// </summary>
		public void NextStep(int n=1){
			_curStep += n;
			if(_curStep >= _maxStep){
				_curStep = 0;
			}
		}
		
		public bool ISFirst{
			get{
				return _curStep ==0;
			}
		}
		
		public bool ISLast{
			get{
				return _curStep == _maxStep;
			}
		}
		
		public void SetStepSize(int size, int step = -1){
			if(step<0){
				step = (_curStep +1);
			}
			_stepSize[step] = size;
		}
		public int GetStepSize(int step = -1){
			if(step<0){
				step = _curStep;
			}
			return _stepSize[step];
		}
	}
}

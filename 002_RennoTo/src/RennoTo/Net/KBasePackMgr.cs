/*
 * Splits received bytes into packs in fixed steps. PackBuffer appends bytes to a KByteStream and
 * keeps calling CheckPackWithStep while the current step's byte count is readable. At step 0 a new
 * T is created, DecodePackWithStep reads it and returns how many steps to advance, and when the
 * step counter wraps to 0 the finished pack is queued.
 */
using System;

using RennoTo;
using RennoTo.Util;
namespace RennoTo.Net{
	//this package mgr impliment a base step
	public class KBasePackMgr<T> : KPackMgr<T> where T : IKPack{
		
		protected KPackStatusMgr pstatusMgr;
		protected KByteStream byteStream;
		
		protected T curPack;
		
		public KBasePackMgr (int AnalyseMaxStep,  Endian netEndian, int packCacheSize):base(packCacheSize){
			byteStream = new KByteStream();
			byteStream.Endian = netEndian;
			
			
			pstatusMgr = new KPackStatusMgr();
			pstatusMgr.MaxStep = AnalyseMaxStep;
			
			KPostInit ();
		}

		public override void PackBuffer(byte[] buffer, int offset, int length){
			byteStream.Write (buffer, offset, length);
			bool flag = true;
			while(flag){
				flag=CheckPackWithStep(pstatusMgr.CurStep);
			}
		}

		protected bool CheckPackWithStep(int step){
			if(byteStream.ReadableSize >= pstatusMgr.GetStepSize(step)){
				if(pstatusMgr.ISFirst){
					if(curPack==null) curPack = Activator.CreateInstance<T>();
				}
				int jump= DecodePackWithStep(step);
				if(jump>0){
					WillDecodeWithNextStep(jump);
				}
				return true;
			}else{
				return false;
			}
		}
		
		protected virtual int DecodePackWithStep(int step){
			
			return 1;
		}
		
		
		protected virtual void KPostInit(){
			
		}
		
		
		//----------------------------------------
		//reset all and ready to read new pack
		protected void WillDecodeNewPack(){
			pstatusMgr.ResetStep();
			if(curPack!=null){
				PushPack(curPack);
				curPack = default(T);
			}
		}
		protected void WillDecodeWithNextStep(int n = 1){
			pstatusMgr.NextStep(n);
			
			if(pstatusMgr.ISFirst){
				WillDecodeNewPack();
			}
		}
		
		/// <summary>
		/// By default this sets the size of the next step, so a step that reads a length header can
		/// size the body step.
		/// </summary>
		protected void SetStepSize(int size, int step = -1){
			pstatusMgr.SetStepSize(size, step);
		}
	}
}

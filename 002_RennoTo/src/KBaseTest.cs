/*
 * Draws a grid of buttons, one per entry of a name-to-delegate dictionary that a subclass fills in
 * InitBtnDic, inside the screen area given by DrawRect. Start converts DrawRect to pixels, builds
 * the dictionary and sizes the cells. OnGUI then places each entry by its index and runs its
 * delegate when clicked, logging any exception it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class KBaseTest : MonoBehaviour{
	protected int sx, sy,idx;
	protected String dKey;
	protected Func_Ptr dValue;
	protected int trow, tcol ,tclick;
	protected int hn;
	
	protected Dictionary<string,Func_Ptr> btnDic;
	protected int COL = 2;
	protected int VGAP = 20;
	protected int HGAP = 40;
	protected Rect tRect = new Rect();
	public Rect DrawRect = new Rect(0,0,1,1);
	
	// DrawRect * Screen wide/height
	protected Rect RealRect = new Rect();
	protected bool show = true;
	
	//---------------------init ---------------------
	protected virtual void InitBtnDic(){
		btnDic = new Dictionary<string,Func_Ptr>();
	}
	protected void Add(string key, Func_Ptr ptr){
		btnDic.Add(key, ptr);
	}
	protected virtual void InitPostStart(){
		//do nothing
	}
	//------------------------------------------------
	protected float CalcReal(float ratio, float r){
		// Values of 1.1 or more are taken as pixels and smaller ones as fractions of r, so a width
		// of 0.5 on an 800-pixel screen gives 400.
		if(ratio>=1.1){
			return ratio;
		}else{
			return r*ratio;
		}
	}
	protected virtual void OnPostGUI(){
		//do nothing
	}

	void Start () {
		RealRect.x = CalcReal(DrawRect.x, Screen.width);
		RealRect.width = CalcReal(DrawRect.width, Screen.width);
		RealRect.y = CalcReal(DrawRect.y, Screen.height);
		RealRect.height = CalcReal(DrawRect.height, Screen.height);
		InitBtnDic();
		int count = btnDic.Count;

		// Rows needed, rounded up: 5 buttons in 2 columns give 3, and zero buttons still give 1,
		// since -1/2 is 0.
		int row = (count-1)/COL + 1;
		
		sx =HGAP;
		sy =VGAP;

		// With a real width of 400 and COL 2, each cell is (400 - 3*40)/2 = 140 pixels.
		tRect.width = (RealRect.width - (COL+1)*HGAP)/COL;
		tRect.height = (RealRect.height - (row+1)*VGAP)/row;
		
		InitPostStart();
	}
	void OnGUI(){
		idx = 0;
		if(btnDic == null){
			return;
		}
		 
		GUI.BeginGroup(RealRect);
		foreach(string key in btnDic.Keys){
			trow = idx/COL;
			tcol = idx%COL;
			tRect.x = tcol*(tRect.width + HGAP)+HGAP;
			tRect.y = trow*(tRect.height + VGAP)+VGAP;
			if(tclick%2==0){
				dKey =  key+" In Coroutine";
			}else{
				dKey = key;
			}
			dValue = btnDic[key];
			// Entries with a blank label or a null delegate draw nothing but still take their grid
			// slot, since idx advances regardless.
			if(dKey.Trim().Length>0 && dValue != null){
				if(GUI.Button(tRect, dKey)){
					try{
						if(dValue != null){
							dValue();
						}
					}catch(Exception ex){
						Debug.Log("On GUI Exception:"+tclick+" \n"+ex.Message+"\n"+ex.StackTrace);
					}
				}
			}
			idx ++;
		}
		GUI.EndGroup();
	}
	void OnDestroy () {
	}
	
	//--------------test for Coroutine
	protected IEnumerator test_Coroutine(Func_Ptr func){
		try{
			func();
		}catch(Exception ex){
			Debug.Log("On Coroutine Exception:"+tclick+" \n"+ex.Message+"\n"+ex.StackTrace);
		}
		yield return null;
	}

}

/*
 * A UI cell for one recipe that turns two ingredient resources into one product. EnableOn loads
 * the player's stock, colors short counts red and resets the bar. Reading correctInput either
 * starts a one-second bar, after which the ingredients are spent and the product is added, or
 * makes the short counts pulse. After the bar, mKitchen.updateCells refreshes every cell. run
 * marks a cooking cell so that refreshes and repeat inputs skip it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mCellKitchen : MonoBehaviour {

	public mXMLInfoSettings.CellInfoKitchen info;
	
	[SerializeField]
	private UISlider sliderProgress;
	[SerializeField]
	private UILabel txtcountFinish;
	[SerializeField]
	private UILabel txtcountFirst;
	[SerializeField]
	private UILabel txtcountGetFirst;
	[SerializeField]
	private UILabel txtcountTwo;
	[SerializeField]
	private UILabel txtcountGetTwo;
	[SerializeField]
	private GameObject parentCell;
	[SerializeField]
	private UISprite fbackButton;	
	[SerializeField]		
	private UISprite fIconFinish;
	[SerializeField]		
	private UISprite fIconProduct1;			
	[SerializeField]		
	private UISprite fIconProduct2; 			
	[SerializeField]
	private Collider fColButton;

	private Color colTxtVal = Color.white;

	private int count1=0;
	private int count2=0;
	private bool initFirst=false;
	
	/// <summary>
	/// Keeps the label's first color once so that EnableOn can switch back from red.
	/// </summary>
	private void FirstEnableOn(){
		if(!initFirst){
			initFirst = true;
			colTxtVal = txtcountGetFirst.color;
			txtcountFirst.text = info.countProduct1.ToString();
			txtcountTwo.text   = info.countProduct2.ToString();
		}
	}
	
	private bool activeButton{
		set{
			// Dims the button to alpha 0.35 and turns off its collider, so it can't be pressed
			// while cooking.
			fbackButton.alpha = value ? 1 : 0.35f;
			fColButton.enabled = value;
		}
	}
	
	private IEnumerator StartProcess(float time){
		activeButton = false;
		// rate=1/time, so with time 1 the bar fills over about one second of smoothDeltaTime.
		float rate = 1/time;
		float t = 0;
		while(t<1){
			yield return null;
			t+=Time.smoothDeltaTime*rate;
			sliderProgress.sliderValue = Mathf.Lerp(0,1,t);
		}
		// Amounts come from info, not from the cached count1/count2, and are applied only after
		// the bar is full.
		Player.AddResource(info.product1,- info.countProduct1);
		Player.AddResource(info.product2,-info.countProduct2);
		Player.AddResource(info.productFinish,info.countProductFinish);
		// Cleared before updateCells so that EnableOn refreshes this cell as well.
		run = false;		
		mKitchen.updateCells(false);
		activeButton = true;
		yield return null;
	}
	
	public bool run=false;
	
	/// <summary>
	/// A getter with side effects: it starts cooking when the counts from the last EnableOn cover
	/// both amounts, and otherwise pulses each short label. While run is set it returns true and
	/// does nothing.
	/// </summary>
	public bool correctInput{
		get{
			if(run)return true;
			bool bufsher1 = count1>=info.countProduct1;
			bool bufsher2 = count2>=info.countProduct2;
			if(bufsher1 && bufsher2){
				run = true;
				StartCoroutine(StartProcess(1f));
			}
			else{
				
				if(!bufsher1)StartCoroutine(scaleBlink(txtcountGetFirst.cachedTransform,0.35f,0.5f));
				if(!bufsher2)StartCoroutine(scaleBlink(txtcountGetTwo.cachedTransform,0.35f,0.5f));
			}
			return bufsher1 && bufsher2;
		}
	}
	
	private IEnumerator scaleBlink(Transform trans,float time,float value){
		// An X rotation of 0.1 marks a pulse in progress and is reset at the end, so a second
		// pulse on the same label is ignored.
		if(trans.localEulerAngles.x>0.05f) yield break; //Already used
		Vector3 startScale = trans.localScale;
		Vector3 endScale   = startScale*(1f+value);
		
		float t=0;
		// Each half takes time/2: with 0.35 s and value 0.5 the label grows to 150% in 0.175 s and
		// shrinks back in 0.175 s.
		time*=0.5f;
		float rate = 1/time;
		bool back = true;
		trans.localEulerAngles = new Vector3(0.1f,0,0);
		while(true){
			while(t<1){
				yield return null;
				t+=Time.smoothDeltaTime*rate;
				trans.localScale = Vector3.Lerp(startScale,endScale,t);
			}
			if(back){
				back =false;
				endScale = startScale;
				startScale = trans.localScale;
				t=0;
			}else break;
		}
		trans.localScale = endScale;
		trans.localEulerAngles = Vector3.zero;
		yield break;
	}
	
	public void EnableOn(bool ignoreprocessrun){
		// A cooking cell is skipped unless ignoreprocessrun is true; otherwise the bar and button
		// are reset and run is cleared.
		if(!ignoreprocessrun && run)return;
		count1 = Player.CountResource(info.product1);
		count2 = Player.CountResource(info.product2);
		txtcountGetFirst.text	= count1.ToString();
		txtcountGetTwo.text   = count2.ToString();
		txtcountFinish.text = Player.CountResource(info.productFinish).ToString();
		
		FirstEnableOn();
		
		txtcountGetFirst.color = count1>= info.countProduct1 ?  colTxtVal	: Color.red;
		txtcountGetTwo.color   = count2>= info.countProduct2 ?  colTxtVal	: Color.red;
		sliderProgress.sliderValue = 0;
		
		run = false;
		activeButton = true;		
	}

	
	public void UpdateInfoData(GameResources typeRes,mXMLResources.subInfo bufData,int numberCell){
		// Cells whose data has no kitchen info are left as they are; icon sprite names are the
		// enum names of the products.
		if(bufData.infoKitchenResources!=null){
			info = bufData.infoKitchenResources;

			txtcountFinish.text= "0";
			txtcountFirst.text = info.countProduct1.ToString();
			txtcountTwo.text   = info.countProduct2.ToString();
			txtcountGetFirst.text = "0";
			txtcountGetTwo.text	  = "0";
			fIconFinish.spriteName = info.productFinish.ToString();
			fIconProduct1.spriteName = info.product1.ToString();
			fIconProduct2.spriteName = info.product2.ToString();
			parentCell.name = "Recipe_"+numberCell.ToString();
			fbackButton.cachedTransform.parent.gameObject.name = "Kt_"+numberCell.ToString();
		}
	}
}

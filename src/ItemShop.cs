/*
 * Runs an item shop popup. Awake finds the managers and calls ctrlPopUpItem, which shows the coin
 * count and enables the use button only when the price is below the coins held and no item is in
 * use. execItemBuy reads the quantity from the buy label and, if all checks pass, writes the new
 * money through GameMng and the new item count through PPMng.
 */
using UnityEngine;

/// <summary>
/// ItemShop - パネル
/// </summary>
public class ItemShop : MonoBehaviour{
	
	GameObject	goMng;						// マネージャー
	AppMng		gcApp;						// アプリマネージャー
	PPMng		gcPP;						// PP
	GameMng		gcGame;						// ゲームマネージャー
	
	
	string		strPanelName = "Panel4(Zm)";			// ズーム パネル名
	
	
	
	
	//-----------------------------------------------
	// Awake
	//-----------------------------------------------
	void Awake(){
		goMng = GameObject.FindGameObjectWithTag("Manager");
		
		gcApp = goMng.GetComponent<AppMng>();
		gcGame = goMng.GetComponent<GameMng>();
		
		gcPP = goMng.GetComponent<PPMng>();
		
		ctrlPopUpItem();

	}

	//-----------------------------------------------
	// メソッド：アイテムポップアップ表示制御
	//-----------------------------------------------
	public void ctrlPopUpItem(){
		
		gcGame.S_ItemAndShop.uilHaveMoneyTxt.text = gcPP.iHaveMoney.ToString() + "枚";

		// The comparison is strict: with a price of 50, holding exactly 50 coins still greys the
		// use button to (127,127,127) and disables it.
		if( gcGame.iItemPrice < gcPP.iHaveMoney ){
			if( gcGame.bItemUseFlg == true ){
				gcGame.S_ItemAndShop.bcUse.enabled = false;
				
				gcGame.S_ItemAndShop.uisUse.color = new Color32(127,127,127,255);
				
			}
			else{
				
				gcGame.S_ItemAndShop.bcUse.enabled = true;
				
				gcGame.S_ItemAndShop.uisUse.color = new Color32(255,255,255,255);
				
			}

		}
		else{
			gcGame.S_ItemAndShop.bcUse.enabled = false;
			
			gcGame.S_ItemAndShop.uisUse.color = new Color32(127,127,127,255);

		}

	
	}
	
	//-----------------------------------------------
	// ボタンイベント：購入制御
	//-----------------------------------------------
	public void buyItem(){
		execItemBuy();
	}
	public void execItemBuy(){
		// All three conditions must hold: a positive quantity, a resulting item total within
		// iHaveMaxItem, and a cost no higher than the coins held. int.Parse throws if the label
		// text is not a number.
		if(
			(0 < int.Parse(gcGame.S_ItemAndShop.uilBuyNumTxt.text)) && 
			(int.Parse(gcGame.S_ItemAndShop.uilBuyNumTxt.text) + gcPP.iHaveItem <= gcGame.iHaveMaxItem) &&
			(int.Parse(gcGame.S_ItemAndShop.uilBuyNumTxt.text) * gcGame.iItemPrice <= gcPP.iHaveMoney)
		){
			int		iNewHaveMoney = gcPP.iHaveMoney -  int.Parse(gcGame.S_ItemAndShop.uilBuyNumTxt.text) * gcGame.iItemPrice;
			int		iNewHaveItem = gcPP.iHaveItem + int.Parse(gcGame.S_ItemAndShop.uilBuyNumTxt.text);
			// Buying 3 at price 50 with 200 coins leaves 50.
			gcGame.updateHaveMoney(iNewHaveMoney);
			gcPP.setPPHaveItem(iNewHaveItem);
		}
	}

		
	//-----------------------------------------------
	// メソッド：開放
	//-----------------------------------------------
	public void releaseMemory() {
		strPanelName	= null;
		goMng		= null;
		gcApp		= null;
		gcPP		= null;
		gcGame		= null;

	}
}

/*
 * Shows one page of an eleven-page story gallery and keeps the current page in
 * GameMng.iGallreyPageNo. pageTap steps left or right, clamped to 1..11. pageChange then refreshes
 * the label, sets the lock state of the chapter button and the nine Btn children of goPage01 from
 * PPMng, and greys out any arrow that would leave the range.
 */
using UnityEngine;

public class GallaryStory : MonoBehaviour
{
	PPMng	gcPP;
	GameMng	gcGm;
	//------------------------------------------
	// 参照
	//------------------------------------------
	public GameObject	goPage01;
	public GameObject	goPage02;
	public GameObject	goPage03;
	
	public GameObject		goLeftBtn;
	public UISprite			uisLeftBtn;
	public BoxCollider		bcLeftBtn;
	public GameObject		goRightBtn;
	public UISprite			uisRightBtn;
	public BoxCollider		bcRightBtn;
	
	public UILabel			uilPageLabel;
	
	GameObject	goBtn1_1;
	GameObject	goBtn1_2;
	GameObject	goBtn1_3;
	GameObject	goBtn2_1;
	GameObject	goBtn2_2;
	GameObject	goBtn2_3;
	GameObject	goBtn3_1;
	GameObject	goBtn3_2;
	GameObject	goBtn3_3;
	GameObject	goBtn4_1;
	GameObject	goBtn4_2;
	GameObject	goBtn4_3;
	GameObject	goBtn5_1;
	GameObject	goBtn5_2;
	GameObject	goBtn5_3;
	GameObject	goBtn6_1;
	GameObject	goBtn6_2;
	GameObject	goBtn6_3;
	GameObject	goBtn7_1;
	GameObject	goBtn7_2;
	GameObject	goBtn7_3;
	GameObject	goBtn8_1;
	GameObject	goBtn8_2;
	GameObject	goBtn8_3;
	GameObject	goBtn9_1;
	GameObject	goBtn9_2;
	GameObject	goBtn9_3;
	GameObject	goBtn10_1;
	GameObject	goBtn10_2;
	GameObject	goBtn10_3;
	GameObject	goBtn11_1;
	GameObject	goBtn11_2;
	GameObject	goBtn11_3;
    
    void Start ()
	{
		// Both managers sit on the object tagged Manager.
		gcGm = GameObject.FindWithTag("Manager").GetComponent<GameMng>();
		gcPP = GameObject.FindWithTag("Manager").GetComponent<PPMng>();
		chkGalleryInfo();
		uilPageLabel.text = "1/11";
		pageChange();
    }
	
	void chkGalleryInfo(){
		// The chapter button is locked when PPMng reports that the current page's chapter gallery
		// is not shown. Otherwise its sprite name carries the page number padded to two digits;
		// page 3, for example, gives story_button_03_1.
		if( !gcPP.isChapterGalleryShow(gcGm.iGallreyPageNo) ){
			goPage01.transform.FindChild("Chapter").gameObject.GetComponent<BoxCollider>().enabled = false;
			goPage01.transform.FindChild("Chapter").gameObject.GetComponent<UISprite>().spriteName = "story_button_off1";
		}
		else{
			goPage01.transform.FindChild("Chapter").gameObject.GetComponent<UISprite>().spriteName = "story_button_" + gcGm.iGallreyPageNo.ToString("00") + "_1";
			goPage01.transform.FindChild("Chapter").gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
		// Walks a 3×3 grid in which row r and column c map to child Btn(3(r-1)+c), so row 2,
		// column 3 is Btn6. Its unlocked sprite uses that number plus one, giving
		// story_button_03_7 on page 3, because suffix 1 is used by the chapter button.
		for( int iLineLoopCnt = 1; iLineLoopCnt <= 3; iLineLoopCnt++ ){
			for( int iColLoopCnt = 1; iColLoopCnt <= 3; iColLoopCnt++ ){
				if( gcPP.isGalleryShow(gcGm.iGallreyPageNo, iLineLoopCnt, iColLoopCnt)){
					goPage01.transform.FindChild("Btn" + (3 * (iLineLoopCnt - 1) + iColLoopCnt).ToString()).gameObject.GetComponent<UISprite>().spriteName = "story_button_" + gcGm.iGallreyPageNo.ToString("00") + "_" + (3 * (iLineLoopCnt-1) + iColLoopCnt + 1);
					goPage01.transform.FindChild("Btn" + (3 * (iLineLoopCnt - 1) + iColLoopCnt).ToString()).gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				else{
					goPage01.transform.FindChild("Btn" + (3 * (iLineLoopCnt - 1) + iColLoopCnt).ToString()).gameObject.GetComponent<UISprite>().spriteName = "story_Lock";
					goPage01.transform.FindChild("Btn" + (3 * (iLineLoopCnt - 1) + iColLoopCnt).ToString()).gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}
	
	public void pageChange(){
		
		uilPageLabel.text = gcGm.iGallreyPageNo.ToString() + "/11";
		chkGalleryInfo();
	
		// At the end pages the arrow is tinted to (100,100,100) and its collider is disabled, so
		// page 1 offers no left step and page 11 no right step.
		if(gcGm.iGallreyPageNo == 1){
			uisLeftBtn.color = new Color32(100,100,100,255);
			bcLeftBtn.enabled = false;
		}
		else{
			uisLeftBtn.color = new Color32(255,255,255,255);
			bcLeftBtn.enabled = true;
		}
		if(gcGm.iGallreyPageNo == 11){
			uisRightBtn.color = new Color32(100,100,100,255);
			bcRightBtn.enabled = false;
		}
		else{
			uisRightBtn.color = new Color32(255,255,255,255);
			bcRightBtn.enabled = true;
		}
	}
	
	public void pageTap(string[] strAry){
		
		// Any argument other than "Left" counts as a right step.
		if(strAry[0] == "Left"){
			gcGm.iGallreyPageNo--;
			if(gcGm.iGallreyPageNo <= 1){
				gcGm.iGallreyPageNo = 1;
			}
		}
		else{
			gcGm.iGallreyPageNo++;
			if(gcGm.iGallreyPageNo >= 11){
				gcGm.iGallreyPageNo = 11;
			}			
		}
		pageChange();
	}
}

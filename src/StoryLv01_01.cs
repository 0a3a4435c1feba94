/*
 * Level 1 story popup: each nextStory call advances iTapNo and shows the next line, and the fourth
 * call also turns Next into the close button.
 */
using UnityEngine;
using MyLibrary.MyDataType;

public class StoryLv01_01 : Story
{
	
	// Use this for initialization
	void Start ()
	{
	
	}

	public void nextStory(){
		iTapNo++;
		switch (iTapNo) {
			case 1:
				uilText.text = "text01";
				break;
			case 2:
				uilText.text = "text02";
				break;
			case 3:
				uilText.text = "text03";
				break;
			case 4:
				uilText.text = "text04";
				changeCloseBtn ();
				break;
		}
	}
}

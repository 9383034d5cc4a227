/*
 * Button that passes its stored integer to a replaceable delegate on click; Init resets the value
 * to 0 and installs an empty handler.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIVariableButton : MonoBehaviour {

	public delegate void OnBtnClickDelegate( int buttonValue );


	public int buttonValue;
	public OnBtnClickDelegate onBtnClickDelegate;
	public Text buttonName;


	public void Init() {
		buttonValue = 0;
		onBtnClickDelegate = OnBtnInitFunction;
	}

	public void OnBtnInitFunction( int buttonValue ) {

	}

	public void OnBtnClick() {
		onBtnClickDelegate( buttonValue );
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box. It sits above the panels, which reach it with SendMessageUpwards: first
/// MessageBox_Color (optional) and MessageBox_Text, then one of the box kinds with the asking
/// GameObject. The answer goes back to the asker as MsgBoxOKButton_clicked,
/// MsgBoxYesButton_clicked, MsgBoxNoButton_clicked, MsgBoxCancelButton_clicked or, for an input
/// box, MsgBoxOKInputButton_clicked(string) with the typed text.
/// </summary>
public class MessageBoxCaller : MonoBehaviour {

	/// <summary>
	/// These strings must match the private handler names below, which are reached only by
	/// message.
	/// </summary>
	public static string MessageBox_Color = "_MessageBox_Color";
	public static string MessageBox_Text = "_MessageBox_Text";
	public static string MessageBoxOK = "_MessageBoxOK";
	public static string MessageBoxOKNoReturn = "_MessageBoxOKNoReturn";
	public static string MessageBoxOKCancel = "_MessageBoxOKCancel";
	public static string MessageBoxYESNO = "_MessageBoxYESNO";
	public static string MessageBoxInput = "_MessageBoxInput";
	public static string MessageBoxInputLimit = "_MessageBoxInputLimit";
	public static string MessageBoxInputContentType = "_MessageBoxInputContentType";

	enum BoxKind { OK, OKNoReturn, OKCancel, YesNo, Input }

	public GameObject boxPanel;
	/// <summary>
	/// Takes the colour sent with MessageBox_Color; it goes back to its own after each box.
	/// </summary>
	public Graphic boxBackground;
	public Text messageText;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject cancelButton;
	public InputField inputField;

	private bool defaultColorKept;
	private Color defaultColor;
	private bool colorGiven;
	private Color givenColor;
	private int inputLimit;
	private InputField.ContentType inputContentType = InputField.ContentType.Standard;

	private GameObject asker;
	private BoxKind kind;

	void _MessageBox_Color(Color color) {
		givenColor = color;
		colorGiven = true;
	}

	void _MessageBox_Text(string text) {
		messageText.text = text;
	}

	void _MessageBoxInputLimit(int limit) {
		inputLimit = limit;
	}

	void _MessageBoxInputContentType(InputField.ContentType contentType) {
		inputContentType = contentType;
	}

	void _MessageBoxOK(GameObject caller) {
		Show(caller, BoxKind.OK);
	}

	/// <summary>
	/// Takes no asker: nobody hears the OK.
	/// </summary>
	void _MessageBoxOKNoReturn() {
		Show(null, BoxKind.OKNoReturn);
	}

	void _MessageBoxOKCancel(GameObject caller) {
		Show(caller, BoxKind.OKCancel);
	}

	void _MessageBoxYESNO(GameObject caller) {
		Show(caller, BoxKind.YesNo);
	}

	void _MessageBoxInput(GameObject caller) {
		Show(caller, BoxKind.Input);
	}

	void Show(GameObject caller, BoxKind boxKind) {
		asker = caller;
		kind = boxKind;

		if (boxBackground) {
			if (!defaultColorKept) {
				defaultColor = boxBackground.color;
				defaultColorKept = true;
			}
			boxBackground.color = colorGiven ? givenColor : defaultColor;
		}

		okButton.SetActive(boxKind != BoxKind.YesNo);
		yesButton.SetActive(boxKind == BoxKind.YesNo);
		noButton.SetActive(boxKind == BoxKind.YesNo);
		cancelButton.SetActive(boxKind == BoxKind.OKCancel || boxKind == BoxKind.Input);

		inputField.gameObject.SetActive(boxKind == BoxKind.Input);
		if (boxKind == BoxKind.Input) {
			// The content type comes first, so clearing the text already follows it.
			inputField.contentType = inputContentType;
			inputField.characterLimit = inputLimit;
			inputField.text = string.Empty;
		}

		boxPanel.SetActive(true);
	}

	/// <summary>
	/// Hides the box and forgets its colour and input settings before the answer is sent, so the
	/// asker may open the next box from its handler.
	/// </summary>
	void Hide() {
		boxPanel.SetActive(false);
		colorGiven = false;
		inputLimit = 0;
		inputContentType = InputField.ContentType.Standard;
		asker = null;
	}

	void Answer(string methodName, object value) {
		GameObject target = asker;
		Hide();
		if (target == null) return;
		if (value == null)
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}

	// The buttons' onClick

	public void OKButtonClick() {
		if (kind == BoxKind.Input)
			Answer("MsgBoxOKInputButton_clicked", inputField.text);
		else
			Answer("MsgBoxOKButton_clicked", null);
	}

	public void YesButtonClick() {
		Answer("MsgBoxYesButton_clicked", null);
	}

	public void NoButtonClick() {
		Answer("MsgBoxNoButton_clicked", null);
	}

	public void CancelButtonClick() {
		Answer("MsgBoxCancelButton_clicked", null);
	}
}

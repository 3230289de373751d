/*
 * Tests the shared message box through the real onClick path. MessageBoxCanvas builds a
 * MessageBoxCaller whose four buttons call its own click handlers, and each test asks through
 * another component and then clicks buttons. Quit expects a yes/no box, in which Yes requests the
 * engine quit. The password request expects an email input box whose OK hands the text on; the
 * reply reuses the same box as an OK-only notice with a different background colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageBoxTests : GameTest
{
	// The canvas as the menu scenes hold it: the MessageBoxCaller on the root, its box panel with the
	// text, the four buttons (each onClick wired to the caller) and the input field.
	private static MessageBoxCaller MessageBoxCanvas()
	{
		// The panel is hidden only after its buttons and input exist, so every test starts from a
		// closed box.
		var canvas = new GameObject("Canvas");
		var box = canvas.AddComponent<MessageBoxCaller>();
		box.boxPanel = new GameObject("MessageBox");
		box.boxPanel.transform.SetParent(canvas.transform);
		box.boxBackground = box.boxPanel.AddComponent<Image>();
		box.boxBackground.color = Color.white;
		box.messageText = new GameObject("Text").AddComponent<Text>();
		box.inputField = new GameObject("Input").AddComponent<InputField>();
		box.okButton = BoxButton(box, "OK", box.OKButtonClick);
		box.yesButton = BoxButton(box, "Yes", box.YesButtonClick);
		box.noButton = BoxButton(box, "No", box.NoButtonClick);
		box.cancelButton = BoxButton(box, "Cancel", box.CancelButtonClick);
		box.boxPanel.SetActive(false);
		return box;
	}

	private static GameObject BoxButton(MessageBoxCaller box, string name, UnityEngine.Events.UnityAction click)
	{
		var go = new GameObject(name);
		go.transform.SetParent(box.boxPanel.transform);
		// Because onClick is wired to the caller's own handler, Click takes the same path a tap
		// does.
		go.AddComponent<Button>().onClick.AddListener(click);
		return go;
	}

	private static void Click(GameObject button)
	{
		button.GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void Quit_asks_yes_or_no_and_yes_quits_the_game()
	{
		var box = MessageBoxCanvas();
		var quit = new GameObject("QuitButton");
		quit.transform.SetParent(box.transform);
		var handler = quit.AddComponent<QuitButtonHandler>();
		var quitButton = quit.AddComponent<Button>();
		quitButton.onClick.AddListener(handler.QuitButtonClicked);
		Engine.Step(0.02f);

		quitButton.onClick.Invoke();
		Assert.True(box.boxPanel.activeSelf);
		Assert.Equal(QuitButtonHandler.quitMessage, box.messageText.text);
		Assert.True(box.yesButton.activeSelf && box.noButton.activeSelf);
		Assert.False(box.okButton.activeSelf || box.cancelButton.activeSelf || box.inputField.gameObject.activeSelf);

		// No closes the box without quitting. Opening it a second time shows the box can be
		// reused, and Yes both closes it and sets QuitRequested.
		Click(box.noButton);
		Assert.False(box.boxPanel.activeSelf);
		Assert.False(Engine.QuitRequested);

		quitButton.onClick.Invoke();
		Click(box.yesButton);
		Assert.False(box.boxPanel.activeSelf);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Input_box_hands_the_typed_text_to_the_asker_which_answers_with_a_coloured_notice()
	{
		var box = MessageBoxCanvas();
		var panel = new GameObject("LoginPanel");
		panel.transform.SetParent(box.transform);
		var forget = panel.AddComponent<ForgetPasswordController>();
		panel.AddComponent<PlayfabLib>();
		Engine.Step(0.02f);

		forget.btnForgetPassword();
		Assert.True(box.boxPanel.activeSelf);
		Assert.Equal("Please enter your email address.", box.messageText.text);
		Assert.Equal(Color.red, box.boxBackground.color);
		Assert.True(box.inputField.gameObject.activeSelf && box.okButton.activeSelf && box.cancelButton.activeSelf);
		Assert.Equal(InputField.ContentType.EmailAddress, box.inputField.contentType);
		Assert.Equal(50, box.inputField.characterLimit);

		box.inputField.text = "nobody@example.com";
		Click(box.okButton);
		Assert.False(box.boxPanel.activeSelf);
		// OK closes the box at once. The reply arrives some frames later, so up to ten frames are
		// stepped until the box reopens.
		for (int i = 0; i < 10 && !box.boxPanel.activeSelf; i++) Engine.Step(0.02f);

		// PlayFab knows no such account: the asker's error answer comes as an OK-only notice.
		Assert.True(box.boxPanel.activeSelf);
		Assert.Equal(Color.yellow, box.boxBackground.color);
		Assert.Equal("User not found", box.messageText.text);
		Assert.True(box.okButton.activeSelf);
		Assert.False(box.inputField.gameObject.activeSelf || box.cancelButton.activeSelf || box.yesButton.activeSelf);
		Click(box.okButton);
		Assert.False(box.boxPanel.activeSelf);
	}
}

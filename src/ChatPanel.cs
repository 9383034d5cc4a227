using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 채팅 창: 받은 줄을 쌓아 보여 주고 (SimpleChatListener), 입력한 말을 보낸다. 오래된 줄은 MAX_LINES 를 넘으면 지운다.
/// </summary>
public class ChatPanel : MonoBehaviour {
	private const int MAX_LINES = 50;

	public static ChatPanel Instance { get; private set; }

	public Text txtChat;
	public InputField inputChat;
	public ScrollRect scroll;

	private List<string> lines = new List<string>();

	private void Awake() {
		Instance = this;
		txtChat.text = string.Empty;
	}

	public void MessageRichText(string sender, string message) {
		lines.Add(string.Format("<color=#ffffaa>{0}: </color> {1}", sender, message));
		if (lines.Count > MAX_LINES) {
			lines.RemoveAt(0);
		}
		txtChat.text = string.Join("\n", lines.ToArray());
		scroll.verticalNormalizedPosition = 0.0f;
	}

	public void OnBtnSend() {
		string message = inputChat.text.Trim();
		if (message.Length == 0) {
			return;
		}
		SimpleChatListener.Instance.Send(message);
		inputChat.text = string.Empty;
	}
}

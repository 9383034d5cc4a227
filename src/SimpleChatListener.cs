/*
 * Links a chat channel, named after the device language, to the UI. Start creates the client under
 * the player's name, begins polling and registers OnReceive, which adds each message to Messages,
 * forwards it to the chat panel and shows the latest one in txtChat. Send and ChangeName need
 * Start to have run first, because chat is null before then.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class SimpleChatListener : MonoBehaviour {
    public Text txtChat;
    public static SimpleChatListener Instance { get; private set; }
    public string Messages { get; private set; }
    SimChat chat;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
        chat = new SimChat(string.Format("norsazo_rabbitplanet_{0}",Application.systemLanguage),this,UserData.Current.Name);
        chat.continueCheckMessages();//start polling
        chat.setReceiveFunction(OnReceive);//register event when receive a new message or while first load the chat messages
    }

    void OnReceive(SimpleMessage[] received)
    {
        for (int i = 0; i < received.Length; i++)
        {
            // Each message is added after the earlier text, so Messages reads oldest first.
            Messages = string.Format("{2}<color=#ffffaa>{0}: </color> {1}\n", received[i].sender, received[i].message, Messages);
            ChatPanel.Instance.MessageRichText(received[i].sender, received[i].message);
            txtChat.text = string.Format("<color=#ffffaa>{0}: </color> {1}"
                , received[i].sender, received[i].message);
        }
    }

    public void Send(string message)
    {
        chat.message = message;
        chat.sendMessage();
        
    }

    public void ChangeName()
    {
        chat.senderName = UserData.Current.Name;
    }
}

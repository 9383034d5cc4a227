// Small working replacement of the SimChat ("Simple Chat") client, written from its callers: a room chat that polls the local chat stand-in server over HTTP.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Protocol: POST {ServerUrl}send?room=R with form fields sender, message;
/// GET {ServerUrl}get?room=R&amp;after=N answers [{"id":1,"sender":"a","message":"b"},...] (ids above N).
/// Polling runs as a coroutine of the host MonoBehaviour; received messages go to the receive function on the main thread.
/// </summary>
public class SimChat
{
    /// <summary>Base URL of the chat server, ending with '/'.</summary>
    public static string ServerUrl = "http://127.0.0.1:8083/";

    /// <summary>Seconds between two polls.</summary>
    const float PollInterval = 2f;

    public string message;
    public string senderName;

    readonly string room;
    readonly MonoBehaviour host;
    Action<SimpleMessage[]> receive;
    long lastId;
    bool checkPending;

    public SimChat(string room, MonoBehaviour host, string senderName)
    {
        this.room = room;
        this.host = host;
        this.senderName = senderName;
    }

    public void setReceiveFunction(Action<SimpleMessage[]> receiveFunction)
    {
        receive = receiveFunction;
    }

    /// <summary>Starts polling for new messages (the first poll brings the room's history).</summary>
    public void continueCheckMessages()
    {
        host.StartCoroutine(Poll());
    }

    /// <summary>Sends <see cref="message"/> as <see cref="senderName"/>, then fetches what is new.</summary>
    public void sendMessage()
    {
        var form = new WWWForm();
        form.AddField("sender", senderName ?? "");
        form.AddField("message", message ?? "");
        new HTTP.Request("post", ServerUrl + "send?room=" + Uri.EscapeDataString(room), form).Send(r => CheckMessages());
    }

    IEnumerator Poll()
    {
        while (true)
        {
            CheckMessages();
            yield return new WaitForSeconds(PollInterval);
        }
    }

    void CheckMessages()
    {
        if (checkPending) return;
        checkPending = true;
        new HTTP.Request("get", ServerUrl + "get?room=" + Uri.EscapeDataString(room) + "&after=" + lastId, (byte[])null).Send(OnMessages);
    }

    void OnMessages(HTTP.Request request)
    {
        checkPending = false;
        if (request.response == null || request.response.status != 200) return;
        var list = new List<SimpleMessage>();
        foreach (var item in JArray.Parse(request.response.Text))
        {
            lastId = Math.Max(lastId, (long)item["id"]);
            list.Add(new SimpleMessage { sender = (string)item["sender"], message = (string)item["message"] });
        }
        if (list.Count > 0 && receive != null) receive(list.ToArray());
    }
}

/// <summary>One chat line.</summary>
public class SimpleMessage
{
    public string sender;
    public string message;
}

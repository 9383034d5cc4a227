/*
 * Shared helper for server calls: Send fills the request's user snapshot, turns the request into
 * JSON and posts it to the server as UTF-8 bytes.
 */
using UnityEngine;
using System.Text;

public class BaseController {

	#region Delegate

	public delegate void OnObjectResponseHandler(object response);
	public delegate void OnProtocolResponseHandler(BaseProtocol response);

	#endregion
	
	protected static void Send(string url, BaseProtocol param, System.Action<HTTP.Request> callback) {
		// Runs before serializing so the JSON carries the current player data.
		param.User.Init();
		string json = JsonUtility.ToJson(param);
		Debug.Log(json);
		HTTP.Request request = new HTTP.Request("post", AppData.ServerURL(url), Encoding.UTF8.GetBytes(json));
		request.Send(callback);
	}
}

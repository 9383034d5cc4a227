/*
 * Mate requests to the server. New and the string overload of List post plain form fields
 * directly, while the pMateList overload goes through BaseController.Send with a JSON body and
 * parses the reply as pMateList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MateController : BaseController {

	public static void New(string facebookId, string gender, OnObjectResponseHandler handler) {
		WWWForm form = new WWWForm();
		form.AddField("facebookID", facebookId);
		form.AddField("gender", gender);
		HTTP.Request request = new HTTP.Request("post", AppData.ServerURL("mate/new"), form);
		request.Send((res) => {
			Debug.Log(res.response.Text);
			Debug.Log(res.response.Object["Name"]);
		});
	}

	public static void List(pMateList param, OnProtocolResponseHandler handler) {
		Send("mate/list", param, (request) => {
			if (handler != null) {
				// The reply is parsed only when a handler is given.
				pMateList res = JsonUtility.FromJson<pMateList>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void List(string gender, OnObjectResponseHandler handler) {
		WWWForm form = new WWWForm();
		form.AddField("gender", gender);
		HTTP.Request request = new HTTP.Request("post", AppData.ServerURL("mate/list"), form);
		request.Send((res) => {
			Debug.Log(res.response.Text);
			if (handler != null)
				handler(res.response.Array);
		});
	}
}

// Stand-in for the Android Native plug-in's Facebook client: sign-in succeeds, and each post is
// recorded here and succeeds.
using System.Collections.Generic;
using UnityEngine;

public class SPFacebook : EventDispatcher
{
	public bool IsLoggedIn;
	public List<string> posts = new List<string>();

	public void Init()
	{
		dispatch("facebook_inited", null);
	}

	/// <summary>
	/// The scopes are ignored.
	/// </summary>
	public void Login(string scopes)
	{
		IsLoggedIn = true;
		dispatch("authentication_succeeded", null);
	}

	public void PostImage(string message, Texture2D image)
	{
		posts.Add(message);
		dispatch("post_succeeded", null);
	}

	public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		posts.Add(linkName + " " + link);
		dispatch("post_succeeded", null);
	}
}

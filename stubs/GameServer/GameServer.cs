// Stand-in for the game's web server: takes what WebService.Send sends (a POST form, or the GET
// query of Message.getURL()), checks its HMAC with the game's own Security, and answers a
// ReturnMessage whose data is the message's return type as JSON. State is kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Assets.Storage.General;
using LitJson;

public partial class GameServer
{
	// A refusal the client gets in ReturnMessage.errors.
	class Refused : Exception
	{
		public Refused(string message) : base(message)
		{
		}
	}

	static readonly string game = Assets.Storage.RapidWordSweeper.LocalServices.gameName;
	readonly Dictionary<string, Func<string, object>> handlers = new Dictionary<string, Func<string, object>>();
	readonly HttpListener listener = new HttpListener();

	public GameServer()
	{
		AddUserHandlers();
		AddGameHandlers();
		AddGeneralHandlers();
	}

	void On<T>(string service, string messageType, Func<T, object> handler)
	{
		handlers[service + "/" + messageType] = json => handler(JsonMapper.ToObject<T>(json, new JsonData(JsonType.Array)));
	}

	public void Start(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			NameValueCollection fields = context.Request.QueryString;
			if (context.Request.HttpMethod == "POST")
				fields = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			byte[] reply;
			lock (this)
				reply = Encoding.UTF8.GetBytes(JsonMapper.ToJson(Answer(fields)));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	public ReturnMessage Answer(NameValueCollection fields)
	{
		ReturnMessage reply = new ReturnMessage();
		string service = fields["service"] ?? string.Empty;
		string json = fields["jsonMessage"] ?? string.Empty;
		Func<string, object> handler;
		try
		{
			if (fields["messageHMac"] != Security.GetHMACSHA1(service, json))
				throw new Refused("The message's HMAC does not match.");
			if (!handlers.TryGetValue(service + "/" + fields["messageType"], out handler))
				throw new Refused("Unknown message type " + service + "/" + fields["messageType"] + ".");
			reply.data = JsonMapper.ToJson(handler(json));
		}
		catch (Refused e)
		{
			reply.errors.Add(e.Message);
		}
		catch (Exception e)
		{
			reply.errors.Add("Server error: " + e.Message);
		}
		reply.hash = Security.GetMd5Hash(reply.data);
		return reply;
	}

	static string NewCode()
	{
		return Random.Shared.Next(100000, 1000000).ToString();
	}

	static void Mail(string email, string text)
	{
		Console.WriteLine("Mail to " + email + ": " + text);
	}
}

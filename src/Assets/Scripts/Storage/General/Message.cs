/*
 * Describes one request to the game's web service: a new GUID per instance as the message ID, plus
 * a service, a message type and JSON text. getURL appends all four to the server address as
 * escaped GET parameters, together with an HMAC-SHA1 of the JSON keyed by the service name.
 * getSimpleURL gives the address alone.
 */
using System;
using UnityEngine;

namespace Assets.Storage.General
{
    public class Message
    {
        // The game's web service.
        public static string url = "http://127.0.0.1:8080/";

        public string messageID = Guid.NewGuid().ToString();
        public string service = string.Empty;
        public string messageType = string.Empty;
        public string jsonMessage = string.Empty;

        public string getSimpleURL()
        {
            return url;
        }

        // The same message as a GET query.
        public string getURL()
        {
            return url + "?messageID=" + WWW.EscapeURL(messageID) + "&service=" + WWW.EscapeURL(service) + "&messageType=" + WWW.EscapeURL(messageType) +
                "&jsonMessage=" + WWW.EscapeURL(jsonMessage) + "&messageHMac=" + WWW.EscapeURL(Security.GetHMACSHA1(service, jsonMessage));
        }
    }
}

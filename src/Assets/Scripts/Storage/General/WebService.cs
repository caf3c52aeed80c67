/*
 * Sends one Message to the server and fills returnMessage with the reply, as a Unity coroutine.
 * Send first POSTs the message fields as a form to message.getSimpleURL(). If that request fails
 * or its reply has errors, it sends a GET to message.getURL() instead. The last reply is accepted
 * only when it has no errors and Security.GetMd5Hash of its data equals its hash. The public flags
 * track progress, and printWarningsAndErrors formats whatever returnMessage holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using Assets.Storage.General;

namespace Assets.Storage.General
{
    public class WebService
    {
        public bool started = false;
        public bool success = false;
        public bool finished = false;
        public bool processed = false;
        public Message message = new Message();
        public string fullURL = string.Empty;
        public ReturnMessage returnMessage = new ReturnMessage();

        public WebService() { }

        /// <summary>
        /// Each yield return www suspends the coroutine until that request completes, so
        /// returnMessage and success are not final until finished is true.
        /// </summary>
        public IEnumerator Send()
        {
            started = true;
            fullURL = message.getURL();
            Debug.Log(fullURL);
            WWWForm form = new WWWForm();

            form.AddField("messageID", message.messageID);
            form.AddField("service", message.service);
            form.AddField("messageType", message.messageType);
            form.AddField("jsonMessage", message.jsonMessage);
            form.AddField("messageHMac", Security.GetHMACSHA1(message.service, message.jsonMessage));

            Hashtable headers = new Hashtable();
            string url = message.getSimpleURL();

            float start = Time.time;
            WWW www = new WWW(url, form.data, headers);
            yield return www;

            Debug.Log("Web request time: " + (Time.time - start).ToString("0.00") + " - " + message.service + " - " + message.messageType);

            // Set when the POST arrived but its reply failed to parse or carried errors; together
            // with a transport error, this triggers the GET retry.
            bool error = false;
            if (www.error == null)
            {
                JsonData errors = new JsonData(JsonType.Array);
                string data = www.text;

                try
                {
                    returnMessage = JsonMapper.ToObject<ReturnMessage>(data, errors);
                }
                catch
                {
                    // A reply that throws while parsing becomes a fresh ReturnMessage with one
                    // "Parse Error." entry, so the errors check treats it like a server-reported
                    // error.
                    returnMessage = new ReturnMessage();
                    returnMessage.errors.Add("Parse Error.");
                }
                if (returnMessage.errors.Count != 0)
                    error = true;
            }

            if (www.error != null || error)
            {
                Debug.Log("POST failed, trying to Get.");
                Debug.Log(fullURL);
                www = new WWW(fullURL);
                yield return www;
            }
            
            // If the POST succeeded, www still holds its response and this block parses that same
            // text again; otherwise it handles the GET reply.
            if (www.error == null)
            {
                JsonData errors = new JsonData(JsonType.Array);
                string data = www.text;

                try
                {
                    returnMessage = JsonMapper.ToObject<ReturnMessage>(data, errors);
                }
                catch
                {
                    returnMessage = new ReturnMessage();
                    returnMessage.errors.Add("Parse Error.");
                }

                // success needs both an empty errors list and a matching hash; a mismatch only
                // logs and leaves success false.
                if (returnMessage.errors.Count == 0)
                {
                    string rtHash = Security.GetMd5Hash(returnMessage.data);
                    if (rtHash == returnMessage.hash)
                    {
                        success = true;
                    }
                    else
                    {
                        Debug.Log("Return Message Hash failed: Actual: " + rtHash + " Expected:" + returnMessage.hash);
                    }
                }
                else
                {
                    Debug.Log("WebServices - Logged error: " + returnMessage.errors[0] + "\n" + www.bytesDownloaded);
                }
            }
            else
            {
                returnMessage = new ReturnMessage();
                foreach (KeyValuePair<string, string> rh in www.responseHeaders)
                {
                    Debug.Log(rh.Key + "-" + rh.Value);
                }

                Debug.Log(www.responseHeaders.ToString());

                Debug.Log("WWW Error: " + www.error);

                //Report error.
                returnMessage.errors.Add(www.error);
                success = false;
            }

            // This finishes no matter what.
            finished = true;
        }

        /// <summary>
        /// Warnings come before errors, one per line: one warning w and one error e give "Warning:
        /// w\nError: e\n", and empty lists give an empty string.
        /// </summary>
        public string printWarningsAndErrors()
        {
            string rtStr = string.Empty;

            foreach (string warning in returnMessage.warnings)
            {
                rtStr += "Warning: " + warning + "\n";
            }
            foreach (string error in returnMessage.errors)
            {
                rtStr += "Error: " + error + "\n";
            }

            return rtStr;
        }
    }
}

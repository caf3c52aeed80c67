/*
 * Holds a game result and its settings along with the word list. Strings start null and numbers
 * zero. version takes BuildInfo.time each time an instance is created.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Storage.RapidWordSweeper
{
    class SubmitScoreMessageType
    {
        public string language = null;
        public string dictionary = null;
        public string passcode = null;
        public string guestPasscode = null;
        public int size = 0;
        public bool hot = false;
        public int time = 0;
        public double timePlayed = 0;
        public string cheatmode = null;
        public int score = 0;
        public System.DateTime version = BuildInfo.time;
        public List<string> words = new List<string>();
    }
}

/*
 * Holds a score, bonus time, info message and a word list; numbers start at zero.
 */
using System.Collections.Generic;

namespace Assets.Storage.RapidWordSweeper
{
    class GameInfo
    {
        public int score = 0;
        public float bonusTime = 0.0f;
        public string generalInfoMessage = string.Empty;
        public List<string> words = new List<string>();
    }
}

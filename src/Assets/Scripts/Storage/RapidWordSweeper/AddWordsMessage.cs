/*
 * Holds a language and a list of words, which starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Storage.RapidWordSweeper
{
    class AddWordsType
    {
        public string language = string.Empty;
        public List<string> words = new List<string>();
    }
}

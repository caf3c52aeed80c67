/*
 * Holds start characters and a word list, both starting empty.
 */
using System.Collections.Generic;

namespace Assets.Storage.RapidWordSweeper
{
    class GetWordsReturnType
    {
        public string startCharacters = string.Empty;
        public List<string> words = new List<string>();
    }
}

/*
 * Holds a language, start characters and two int limits, all uninitialized.
 */
namespace Assets.Storage.RapidWordSweeper
{
    class GetWordsType
    {
        public string language;
        public string startCharacters;
        public int maxLength;
        public int maxWords;
    }
}

namespace Assets.Storage.RapidWordSweeper
{
    /// <summary>
    /// Record query filter. The null, zero and false defaults are sent for any field left unset.
    /// </summary>
    class GetRecordData
    {
        public string passcode = null;
        public string guestPasscode = null;

        // Starting ID for the record pulled
        public int StartID = 0;

        // How many records to get for this post.
        public int Count = 0;

        // Only look at records within this range of the app time...
        public int TimeFrameDays = 0;

        // Specifications to filter down the records found.
        public string language = null;
        public string dictionary = null;
        public int Size = 0;
        public int Time = 0;
        public bool Hot = false;
        public string ResultType = null;
        public string CheatMode = null;
    }
}

/*
 * Holds overall and personal-best placement figures plus a world record holder's name. All numbers
 * start at zero and the name empty.
 */
namespace Assets.Storage.RapidWordSweeper
{
    class SubmitScoreMessageReturnType
    {
        public int place = 0;
        public int total = 0;
        public double percentile = 0;
        public int worldRecord = 0;
        public string worldRecordUsername = string.Empty;

        public int personalBestPlace = 0;
        public int personalBestTotal = 0;
        public double personalBestPercentile = 0;
        public int personalBestRecord = 0;
        public int personalAverage = 0;

    }
}

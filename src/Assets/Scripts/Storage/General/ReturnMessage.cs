/*
 * Holds a reply: a data string, a hash, and error and warning lists, all starting empty.
 */
using System.Collections.Generic;

namespace Assets.Storage.General
{
    public class ReturnMessage
    {
        public string data = string.Empty;
        public string hash = string.Empty;
        public List<string> errors = new List<string>();
        public List<string> warnings = new List<string>();
    }
}

/*
 * Names an owned item and whether and when it expires.
 */
using System;

namespace Assets.Storage.General
{
    public class OwnedItem
    {
        public string Name = string.Empty;
        public bool Expires = false;
        public DateTime ExpireDate;
    }
}

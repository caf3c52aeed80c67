/*
 * Holds a username, an activated flag, three role or purchase flags and a list of OwnedItem. All
 * flags default to false and username to null.
 */
using System.Collections.Generic;
using Assets.Storage.User;
using Assets.Storage.General;

namespace Assets.Storage.RapidWordSweeper
{
    class CheckPasscodeReturnMessageType
    {
        public string username = null;
        public bool activated = false;

        public bool betatester = false;
        public bool admin = false;
        public bool purchased = false;
                
	    /// <summary>
	    /// Starts as an empty list, but the six-argument constructor replaces it with the caller's
	    /// list reference, which may be null.
	    /// </summary>
	    public List<OwnedItem> ownedItems = new List<OwnedItem>();
        
        public CheckPasscodeReturnMessageType() { }
        public CheckPasscodeReturnMessageType(string username, bool activated, bool betatester, bool admin, bool purchased, List<OwnedItem> ownedItems)
        {
            this.username = username;
            this.activated = activated;
            this.betatester = betatester;
            this.admin = admin;
            this.purchased = purchased;
            this.ownedItems = ownedItems;
        }
    }
}

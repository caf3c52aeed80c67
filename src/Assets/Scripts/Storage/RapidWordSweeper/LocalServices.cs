/*
 * Keeps the RapidWordSweeper settings and owned items in one Data object and persists it as JSON
 * in Unity PlayerPrefs under the key gameName. The constructor loads the stored copy. Every setter
 * writes into data and saves the whole object, but only when the value changed. SetOwnedItems
 * saves unconditionally and clears ownedItemsKey, and ItemOwned answers ownership queries from the
 * loaded list.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;
using Assets.Storage.User;
using Assets.Storage.General;

namespace Assets.Storage.RapidWordSweeper
{
    public class LocalServices
    {
        public static readonly string gameName = "rapidwordsweeper";

        // The saved locally version of the data.
        Data data = new Data();

        // Construct a local services object, loading data from memory.
        public LocalServices()
        {
            Load();
        }

        // Loads the local saved information.
        void Load()
        {
            string rawData = UnityEngine.PlayerPrefs.GetString(gameName);
            Debug.Log(rawData);

            JsonData errors = new JsonData(JsonType.Array);

            // A parse exception is swallowed and a null result is replaced, so a missing or
            // unreadable entry leaves default settings rather than failing construction.
            try
            {
                data = JsonMapper.ToObject<Data>(rawData, errors);
            }
            catch { }
            if (data == null)
                data = new Data();
        }

        // Saves the data back to harddrive.
        void Save()
        {
            string rawData = JsonMapper.ToJson(data);
            Debug.Log(rawData);
            UnityEngine.PlayerPrefs.SetString(gameName, rawData);
            // PlayerPrefs.Save writes the preferences to storage immediately instead of waiting
            // for the application to quit.
            UnityEngine.PlayerPrefs.Save();
        }

        // Set the owned items.
        public void SetOwnedItems(List<OwnedItem> ownedItems)
        {
            // The caller's list is stored by reference, so later changes to it reach data but are
            // not saved until the next Save.
            data.ownedItems = ownedItems;
            data.ownedItemsKey = string.Empty;
            Save();
        }

        // Checks if the item is owned by the user.
        public bool ItemOwned(string name)
        {
            foreach (OwnedItem item in data.ownedItems)
            {
                if (item.Name == name)
                {
                    // An entry counts if it never expires or its ExpireDate is later than local
                    // DateTime.Now. Matching continues past expired entries: two entries named X,
                    // one expired and one non-expiring, give true. An empty list gives false.
                    if (!item.Expires || item.ExpireDate > DateTime.Now)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Cheat mode
        public Data.CheatMode cheatMode
        {
            get
            {
                return data.cheatMode;
            }
            set
            {
                // Comparing first avoids rewriting PlayerPrefs when the value is unchanged; the
                // size, time, hotTile and collisionBoxSize setters follow the same pattern.
                if (data.cheatMode != value)
                {
                    data.cheatMode = value;
                    Save();
                }
            }
        }

        // Board size 
        public int size
        {
            get
            {
                return data.size;
            }
            set
            {
                if (data.size != value)
                {
                    data.size = value;
                    Save();
                }
            }
        }

        // Game Time
        public int time
        {
            get
            {
                return data.time;
            }
            set
            {
                if (data.time != value)
                {
                    data.time = value;
                    Save();
                }
            }
        }

        // Hot tile mode
        public bool hotTile
        {
            get
            {
                return data.hotTile;
            }
            set
            {
                if (data.hotTile != value)
                {
                    data.hotTile = value;
                    Save();
                }
            }
        }

        public double collisionBoxSize
        {
            get
            {
                return data.collisionBoxSize;
            }
            set
            {
                if (data.collisionBoxSize != value)
                {
                    data.collisionBoxSize = value;
                    Save();
                }
            }
        }
    }
}

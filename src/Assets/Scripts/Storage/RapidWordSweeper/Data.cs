/*
 * Settings and owned items that LocalServices serializes to JSON and stores. Defaults: hotTile
 * off, cheat mode None, size 4, time 60, collisionBoxSize 0.5, empty item list and key.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Assets.Storage.General;
using Assets.Storage.User;

namespace Assets.Storage.RapidWordSweeper
{
    public class Data
    {
        public enum CheatMode
        {
            Complete,
            Mostly,
            None
        }

        public bool hotTile = false;
        public List<OwnedItem> ownedItems = new List<OwnedItem>();
        public string ownedItemsKey = string.Empty;
        public CheatMode cheatMode = CheatMode.None;
        public int size = 4;
        public int time = 60;
        public double collisionBoxSize = 0.5f;

        public Data() { }
    }
}

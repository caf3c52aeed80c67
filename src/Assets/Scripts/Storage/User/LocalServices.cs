/*
 * Keeps the user's settings and login details in a Data object saved as JSON in PlayerPrefs under
 * the key "user". The constructor loads it, keeping a fresh Data when reading or parsing fails.
 * Each property setter writes through and saves only when the value changes. activated,
 * betatester, admin and username are kept in memory only.
 */
using UnityEngine;
using LitJson;

namespace Assets.Storage.User
{
    public class LocalServices
    {
        public static readonly string storageName = "user";

        // The saved locally version of the data.
        Data data = new Data();

        // Set by the server's passcode check, not saved.
        public bool activated = false;
        public bool betatester = false;
        public bool admin = false;
        public string username = string.Empty;

        // Construct a local services object, loading data from memory.
        public LocalServices()
        {
            Load();
        }

        // Loads the local saved information.
        void Load()
        {
            try
            {
                // If this throws, for example on bad JSON, the exception is swallowed and the Data
                // from the field initializer stays. The null check below covers a mapper that
                // returns null.
                data = JsonMapper.ToObject<Data>(PlayerPrefs.GetString(storageName), new JsonData(JsonType.Array));
            }
            catch { }
            if (data == null)
                data = new Data();
        }

        // Saves the data back to harddrive.
        void Save()
        {
            PlayerPrefs.SetString(storageName, JsonMapper.ToJson(data));
            PlayerPrefs.Save();
        }

        public bool allowMultiDeviceLogin
        {
            get { return data.allowMultiDeviceLogin; }
            // Comparing first means setting the same value again does not rewrite PlayerPrefs;
            // each real change saves the whole Data object.
            set { if (data.allowMultiDeviceLogin != value) { data.allowMultiDeviceLogin = value; Save(); } }
        }

        public string guestName
        {
            get { return data.guestName; }
            set { if (data.guestName != value) { data.guestName = value; Save(); } }
        }

        public string email
        {
            get { return data.email; }
            set { if (data.email != value) { data.email = value; Save(); } }
        }

        public string passcode
        {
            get { return data.passcode; }
            set { if (data.passcode != value) { data.passcode = value; Save(); } }
        }

        public double audioVolume
        {
            get { return data.audioVolume; }
            set { if (data.audioVolume != value) { data.audioVolume = value; Save(); } }
        }

        public double musicVolume
        {
            get { return data.musicVolume; }
            set { if (data.musicVolume != value) { data.musicVolume = value; Save(); } }
        }
    }
}

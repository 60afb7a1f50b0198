/*
 * Carries one profile setting from the deserialized Update.ini options as plain data; each
 * property is a bare get/set pair over its own private field, so nothing runs on read or write.
 */
namespace App.Updater
{
    /// <summary>
    /// One entry of ProfileOptions in UpdateOptions, as UpdateEntity.UpdateProfiles reads it.
    /// Values are stored as given, with no checking or parsing here.
    /// </summary>
    public class ProfileOption
    {
        #region private field

        /// <summary>
        /// The fields carry the "_" prefix that UpdateInfo passes to
        /// XmasCE.JSON.Converter.Deserialize when reading Update.ini, so a field's name past that
        /// prefix is tied to its JSON key.
        /// </summary>
        private string _Path;

        private string _Section;

        private string _Key;

        private string _Value;

        /// <summary>
        /// Left unset, this is false and the string fields stay null, the language defaults.
        /// </summary>
        private bool _OverWrite;

        private string _SNListName;

        private string _Category;

        #endregion

        #region public property

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public string Section
        {
            get { return _Section; }
            set { _Section = value; }
        }

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public bool OverWrite
        {
            get { return _OverWrite; }
            set { _OverWrite = value; }
        }

        public string SNListName
        {
            get { return _SNListName; }
            set { _SNListName = value; }
        }

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        #endregion
    }
}

namespace App.Updater
{
    /// <summary>
    /// One entry of FileOptions in UpdateOptions, as FileOptionHelper reads it. Values are stored
    /// as given, with no checking or parsing here.
    /// </summary>
    public class FileOption
    {
        #region private field

        private string _Path;

        private FileOptionMode _Mode;

        private string _SNListName;

        private string _Category;

        #endregion

        #region public property

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public FileOptionMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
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

/*
 * Holds three language strings as get/set properties over backing fields, with no validation or
 * defaults; UpdateOptions carries one instance through its LanguageOption property.
 */
namespace App.Updater
{
    public class LanguageOption
    {
        #region private field

        private string _Language;
      
        private string _LanguageAppend; 

        private string _LanguageOrder;

        #endregion

        #region public property

        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }

        public string LanguageAppend
        {
            get { return _LanguageAppend; }
            set { _LanguageAppend = value; }
        }

        public string LanguageOrder
        {
            get { return _LanguageOrder; }
            set { _LanguageOrder = value; }
        }

        #endregion

    }
}

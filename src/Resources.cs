/*
 * Looks up localized display strings in the project's resource manager, using a culture chosen
 * once from a host profile. On first access, Culture picks the first host profile that exists,
 * reads its CurrentLanguage value, forces anything other than en-US or zh-CN to en-us, and caches
 * the result. GetString returns an empty string for a null or empty key.
 */
using System;
using System.Text;
using App.Updater.Properties;
using XmasCE.IO.Profile;
using System.IO;
using System.Globalization;
using XmasCE.Win32;

namespace App.Updater
{
    /// <summary>
    /// 本地化资源语言
    /// </summary>
    public class Resources
    {
        private static CultureInfo _Culture = null;
        /// <summary>
        /// 文化
        /// </summary>
        private static CultureInfo Culture
        {
            get
            {
                // _Culture is set only when CultureInfo construction succeeds; after a failure it
                // stays null, so the next access tries again and GetString falls back to the
                // resource manager's default culture.
                if (_Culture == null)
                {//获取文化
                    string profilePath = string.Empty;
                    // The first match in the order UTC, RTC, ATC, GTC wins; for example, if both
                    // RTC.Host and GTC.Host exist, RTC.Host is used.
                    if (File.Exists(@"\FlashDisk\GTC\userdata\Profiles\UTC.Host")) profilePath = @"\FlashDisk\GTC\userdata\Profiles\UTC.Host";
                    else if (File.Exists(@"\FlashDisk\GTC\userdata\Profiles\RTC.Host")) profilePath = @"\FlashDisk\GTC\userdata\Profiles\RTC.Host";
                    else if (File.Exists(@"\FlashDisk\GTC\userdata\Profiles\ATC.Host")) profilePath = @"\FlashDisk\GTC\userdata\Profiles\ATC.Host";
                    else if (File.Exists(@"\FlashDisk\GTC\userdata\Profiles\GTC.Host")) profilePath = @"\FlashDisk\GTC\userdata\Profiles\GTC.Host";
                    iProfile hostProfile = new iProfile(profilePath);
                    string language = hostProfile.GetValue("General", "CurrentLanguage", "en-US");
                    // The comparison ignores case, so "ZH-cn" passes through unchanged while
                    // "de-DE" becomes "en-us".
                    if (!language.Equals("en-us", StringComparison.OrdinalIgnoreCase) && !language.Equals("zh-CN", StringComparison.OrdinalIgnoreCase)) language = "en-us";
                    try
                    {
                        _Culture = new System.Globalization.CultureInfo(language);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine("Resources", string.Format("Get CultureInfo error:{0}", ex.Message));
                    }
                }
                return _Culture;
            }
        }
        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="name">Key</param>
        /// <returns></returns>
        public static string GetString(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string text;
                if (Culture != null)
                    text = Properties.Resources.ResourceManager.GetString(name, Culture);
                else
                    text = Properties.Resources.ResourceManager.GetString(name);
                // ResourceManager.GetString returns null for a key it does not contain, so callers
                // can receive null here.
                return text;
            }
            else return string.Empty;
        }
    }
}

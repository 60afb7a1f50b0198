/*
 * Applies a language option to the device in two independent parts, each run only when its own
 * option string is non-empty. The first switches the current UI language, stored as the integer
 * CurLang value under the current user's MUI registry key. The second merges extra languages into
 * the Language entry of the General section of a profile file. Any exception is logged rather than
 * thrown, so the caller carries on with its update either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading;

using GTC;

using XmasCE.OS;
using XmasCE.IO.Profile;

using Microsoft.Win32;


namespace App.Updater
{
	public class LanguageHelper
	{
		public static void UpdateLanguage(LanguageOption languageOption, string userdataPath, string appHostProfile)
		{
			// A null option means there is nothing to apply, and neither the registry nor the
			// profile is touched.
			if (languageOption == null) return;

			try
			{
				string language = languageOption.Language;

				if (!string.IsNullOrEmpty(language))
				{
					// 设置语言
					Log.WriteLine("Program", "Update Language...");
					Splash.Entity.ShowMessage(Resources.GetString("Update_Language"));

					using (RegistryKey langRegKey = Registry.CurrentUser.OpenSubKey("MUI", true))
					{
						int origLang = (int)langRegKey.GetValue("CurLang");
						// The culture name is turned into a Windows LCID, so it can be compared
						// with and stored as the integer CurLang value; for example "en-US" gives
						// 1033. An unknown name makes the constructor throw, which ends in the
						// outer catch and its log line.
						int lang = new CultureInfo(language).LCID;
						// Writing only when the value differs skips the flush and the 500 ms wait
						// when the language is already set.
						if (origLang != lang)
						{
							if (CultureInfoHelper.IsSupport(lang))
							{
								// 写入注册表
								langRegKey.SetValue("CurLang", lang);
								Registry.CurrentUser.Flush();
								// 确保注册表写入
								Thread.Sleep(500);
							}
							else
							{
								Log.WriteLine("Program", "CultureInfo Not Support Language!");
							}
						}
					}

					Log.WriteLine("Program", "Update Language Complete !");
				}

				// 设置AppHost.profile中Language项添加的语言
				if (!string.IsNullOrEmpty(languageOption.LanguageAppend))
				{
					Log.WriteLine("Program", "Append New Languages...");

					Splash.Entity.ShowMessage(Resources.GetString("Update_Language"));

					List<string> languages = new List<string>();
					iProfile profile = new iProfile(string.Format(@"{0}\{1}", userdataPath, appHostProfile));

					// Languages already in the profile come first and appended ones follow, so the
					// profile's existing order is kept unless LanguageOrder reorders it.
					languages.AddRange(profile.GetValue("General", "Language").Split(',').Select(x => x.Trim()));
					languages.AddRange(languageOption.LanguageAppend.Split(',').Select(x => x.Trim()));
					// Drops entries with no word-dash-word pattern such as "zh-CN", including
					// empty strings left by trailing or doubled commas. The pattern is not
					// anchored, so it only needs to appear somewhere in the entry.
					languages.RemoveAll(lan => !Regex.IsMatch(lan, @"\w+-\w+"));

					if (languages.Count > 0)
					{
						List<string> newLanguages = new List<string>();

						// Removes duplicates case-insensitively and keeps the first spelling seen;
						// "en-US,EN-us" keeps "en-US".
						for (int index = 0; index < languages.Count; index++)
						{
							if (!newLanguages.Exists(x => x.Equals(languages[index], StringComparison.OrdinalIgnoreCase)))
								newLanguages.Add(languages[index]);
						}

						if (!string.IsNullOrEmpty(languageOption.LanguageOrder) && newLanguages.Count > 1)
						{
							List<string> languageOrder = languageOption.LanguageOrder.Split(',').Select(x => x.Trim()).ToList();

							// OrderBy is stable, so languages not named in LanguageOrder get
							// int.MaxValue and keep their relative order at the end. For example,
							// order "fr-FR,en-US" applied to [en-US, de-DE, fr-FR] gives [fr-FR,
							// en-US, de-DE].
							newLanguages = newLanguages
								.OrderBy(lan =>
								{
									int pos = languageOrder.FindIndex(x => x.Equals(lan, StringComparison.OrdinalIgnoreCase));
									return pos < 0 ? int.MaxValue : pos;
								}).ToList();
							Log.WriteLine("Program", "Set Languages In Order !");
						}

						// The profile entry is rewritten only when at least one valid language
						// survives the filter; otherwise the existing entry is left as it was.
						profile.SetValue("General", "Language", string.Join(",", newLanguages.ToArray()));
					}

					Log.WriteLine("Program", "Append Languages Complete !");
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine("Program", "Update Language: " + ex.Message);
			}
		}
	}
}

// Stand-in for I2 Localization (namespace I2.Loc): terms come from the game's Resources file I2Languages.json ({ "<term>": { "zh-CN": "…", "en-US": "…" } }); a missing term reads as itself.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string currentLanguage = "English (United States)";
        private static string currentLanguageCode = "en-US";
        private static Dictionary<string, Dictionary<string, string>> terms;
        internal static readonly List<Localize> liveLocalizers = new List<Localize>();

        public static string CurrentLanguageCode
        {
            get { return currentLanguageCode; }
        }

        // Switches language and re-localizes every live Localize.
        public static void SetLanguageAndCode(string LanguageName, string LanguageCode)
        {
            if (currentLanguage == LanguageName && currentLanguageCode == LanguageCode)
            {
                return;
            }
            currentLanguage = LanguageName;
            currentLanguageCode = LanguageCode;
            foreach (Localize localize in liveLocalizers.ToArray())
            {
                if (localize == null)
                {
                    liveLocalizers.Remove(localize);
                    continue;
                }
                localize.OnLocalize();
            }
        }

        // The term in the current language; the term itself when the file, the term or its translation is missing.
        internal static string GetTranslation(string Term)
        {
            if (string.IsNullOrEmpty(Term))
            {
                return Term;
            }
            Dictionary<string, string> translations;
            string text;
            if (Terms().TryGetValue(Term, out translations) && translations.TryGetValue(currentLanguageCode, out text) && !string.IsNullOrEmpty(text))
            {
                return text;
            }
            return Term;
        }

        private static Dictionary<string, Dictionary<string, string>> Terms()
        {
            if (terms != null)
            {
                return terms;
            }
            terms = new Dictionary<string, Dictionary<string, string>>();
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return terms;
            }
            JObject root = JObject.Parse(asset.text);
            foreach (JProperty term in root.Properties())
            {
                Dictionary<string, string> translations = new Dictionary<string, string>();
                JObject byLanguage = term.Value as JObject;
                if (byLanguage != null)
                {
                    foreach (JProperty language in byLanguage.Properties())
                    {
                        translations[language.Name] = (string)language.Value;
                    }
                }
                terms[term.Name] = translations;
            }
            return terms;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }

        // "Day {0}"-style text for string.Format
        public static string DAY_0
        {
            get { return LocalizationManager.GetTranslation("DAY_0"); }
        }
    }

    // Puts its term's translation, with the parameters of a LocalizationParamsManager beside it filled in, into the Text of its object.
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        void OnEnable()
        {
            if (!LocalizationManager.liveLocalizers.Contains(this))
            {
                LocalizationManager.liveLocalizers.Add(this);
            }
            if (!string.IsNullOrEmpty(mTerm))
            {
                OnLocalize();
            }
        }

        void OnDestroy()
        {
            LocalizationManager.liveLocalizers.Remove(this);
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            if (!LocalizationManager.liveLocalizers.Contains(this))
            {
                LocalizationManager.liveLocalizers.Add(this);
            }
            OnLocalize();
        }

        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm))
            {
                return;
            }
            string translation = LocalizationManager.GetTranslation(mTerm);
            LocalizationParamsManager parameters = GetComponent<LocalizationParamsManager>();
            if (parameters != null)
            {
                translation = parameters.ApplyParameters(translation);
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = translation;
            }
        }
    }

    // Values for the {[NAME]} parameters in the translation of the Localize beside it.
    public class LocalizationParamsManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            parameters[ParamName] = ParamValue;
            if (localize)
            {
                Localize localizer = GetComponent<Localize>();
                if (localizer != null)
                {
                    localizer.OnLocalize();
                }
            }
        }

        internal string ApplyParameters(string translation)
        {
            if (translation == null)
            {
                return null;
            }
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                translation = translation.Replace("{[" + parameter.Key + "]}", parameter.Value ?? string.Empty);
            }
            return translation;
        }
    }
}

// Stands in for I2 Localization: the current language, chosen among the languages the app's
// sources hold (the two it switches between); the translated texts themselves are art it lacks.
using System;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly string[] languages = { "Chinese", "English" };

        public static string CurrentLanguage { get; set; }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion, bool Initialize)
        {
            return Array.IndexOf(languages, Language) >= 0;
        }
    }

    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplyLanguage()
        {
            if (LocalizationManager.HasLanguage(_Language, true, true))
                LocalizationManager.CurrentLanguage = _Language;
        }
    }
}

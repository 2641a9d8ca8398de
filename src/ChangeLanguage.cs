/*
 * Saves the chosen language under the LANGUAGE preference and makes it current in the I2
 * localization manager. It then refreshes the rate-app dialog's title, message and button texts
 * from the new language's terms.
 */
using UnityEngine;

using I2.Loc;

public class ChangeLanguage
{
    public static void setLanguage(string lang)
    {
        //store Language
        PlayerPrefs.SetString("LANGUAGE", lang);

        // This must come before the term lookups below, or the dialog texts would come from the
        // previous language.
        LocalizationManager.CurrentLanguage = lang;

        Debug.Log("change langeuage " + lang);

        NPBinding.Utility.RateMyApp.m_rateMyAppSettings.Title                   = LocalizationManager.GetTermTranslation("review_title");
        NPBinding.Utility.RateMyApp.m_rateMyAppSettings.Message                 = LocalizationManager.GetTermTranslation("review_body");
        NPBinding.Utility.RateMyApp.m_rateMyAppSettings.RateItButtonText        = LocalizationManager.GetTermTranslation("review_button_now");
        NPBinding.Utility.RateMyApp.m_rateMyAppSettings.RemindMeLaterButtonText = LocalizationManager.GetTermTranslation("review_button_remind");
        NPBinding.Utility.RateMyApp.m_rateMyAppSettings.DontAskButtonText       = LocalizationManager.GetTermTranslation("review_button_never");

        switch (lang)
        {
            case "Swedish":
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}

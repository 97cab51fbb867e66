using UnityEngine;

/// <summary>
/// Challenge localized description.
/// Assign a text description for all languages, to display in a challenge UI.
/// The index of each description matches the language order of LanguageManager (EN, FR, ES, IT, DE),
/// thus LanguageManager.CurrentLanguage can be used to read the correct string in the Descriptions array.
/// </summary>
public class ChallengeLocalizedDescription
{

    public string[] Descriptions;

    public ChallengeLocalizedDescription(string EN, string FR, string ES, string IT, string DE)
    {
        // The index order must match LanguageManager's language order. Adding a language means
        // changing this array size and the constructor together.
        Descriptions = new string[5];
        Descriptions[0] = EN;
        Descriptions[1] = FR;
        Descriptions[2] = ES;
        Descriptions[3] = IT;
        Descriptions[4] = DE;
    }
}

/*
 * Serves each player-facing text in the language the player picked, which is stored as an index in
 * PlayerPrefs. The index is read again on every property access, so a change made by
 * SwitchLanguage shows on the next read with no cache to refresh. Each text property hands its
 * five translations to Localize, which returns the one at the clamped current index.
 */
using UnityEngine;

// The game's texts in five languages, indexed EN, FR, ES, IT, DE (the order of ChallengeLocalizedDescription and ToggleLanguage.Flags)
public class LanguageManager
{
    /// <summary>
    /// PlayerPrefs key for the chosen language; renaming it makes a saved choice unreadable, so
    /// CurrentLanguage falls back to 0, which is English.
    /// </summary>
    private const string Key_Language = "UserConfig_Language";
    /// <summary>
    /// Must equal the number of translations Localize takes, because it bounds both the clamp in
    /// CurrentLanguage and the wrap in SwitchLanguage.
    /// </summary>
    private const int LanguageCount = 5;

    private static LanguageManager m_Instance;

    public static LanguageManager Instance
    {
        get
        {
            // Created lazily on first use; the object keeps no state of its own, and only
            // SwitchLanguage needs an instance.
            if(m_Instance == null)
                m_Instance = new LanguageManager();
            return m_Instance;
        }
    }

    // Kept across launches
    public static int CurrentLanguage
    {
        get
        {
            // A missing key gives 0, English; a stored value outside the range is pulled back into
            // it, so 7 reads as 4 (German) and -1 reads as 0 (English).
            return Mathf.Clamp(PlayerPrefs.GetInt(Key_Language, 0), 0, LanguageCount - 1);
        }
    }

    public void SwitchLanguage()
    {
        // Cycles through the languages in index order; from German, (4 + 1) % 5 = 0 goes back to
        // English.
        PlayerPrefs.SetInt(Key_Language, (CurrentLanguage + 1) % LanguageCount);
    }

    static string Localize(string EN, string FR, string ES, string IT, string DE)
    {
        // The index is read once per call, and case 0 falls through to default, so English also
        // covers any value the clamp lets through.
        switch(CurrentLanguage)
        {
            case 1: return FR;
            case 2: return ES;
            case 3: return IT;
            case 4: return DE;
            default: return EN;
        }
    }

    /// <summary>
    /// Each getter builds its result when it is read, so a string read earlier keeps the language
    /// that was current at that moment.
    /// </summary>
    public static string LocalizedText_Loading { get { return Localize("LOADING...", "CHARGEMENT...", "CARGANDO...", "CARICAMENTO...", "LADEN..."); } }
    public static string LocalizedText_HowToPlay { get { return Localize("HOW TO PLAY", "COMMENT JOUER", "CÓMO JUGAR", "COME SI GIOCA", "SO WIRD GESPIELT"); } }

    // Tutorial banners, one per TutoZone lesson
    public static string LocalizedText_TutoMessage1 { get { return Localize("TAP TO STEP FORWARD", "TAPE POUR AVANCER", "TOCA PARA AVANZAR", "TOCCA PER AVANZARE", "TIPPE, UM VORWÄRTS ZU GEHEN"); } }
    public static string LocalizedText_TutoMessage2 { get { return Localize("SWIPE TO GO LEFT, RIGHT OR BACK", "GLISSE POUR ALLER À GAUCHE, À DROITE OU EN ARRIÈRE", "DESLIZA PARA IR A LA IZQUIERDA, A LA DERECHA O ATRÁS", "SCORRI PER ANDARE A SINISTRA, A DESTRA O INDIETRO", "WISCHE, UM NACH LINKS, RECHTS ODER ZURÜCK ZU GEHEN"); } }
    public static string LocalizedText_TutoMessage3 { get { return Localize("STAY OUT OF THE GUARDS' SIGHT", "RESTE HORS DE VUE DES GARDES", "NO DEJES QUE LOS GUARDIAS TE VEAN", "NON FARTI VEDERE DALLE GUARDIE", "BLEIB AUSSER SICHT DER WACHEN"); } }
    public static string LocalizedText_TutoMessage4 { get { return Localize("HIDE IN BUSHES AND WATER", "CACHE-TOI DANS LES BUISSONS ET DANS L'EAU", "ESCÓNDETE EN LOS ARBUSTOS Y EN EL AGUA", "NASCONDITI NEI CESPUGLI E NELL'ACQUA", "VERSTECK DICH IN BÜSCHEN UND IM WASSER"); } }
    public static string LocalizedText_TutoMessage5 { get { return Localize("HOLD, THEN RELEASE TO DASH", "MAINTIENS, PUIS RELÂCHE POUR FONCER", "MANTÉN Y SUELTA PARA HACER UN SPRINT", "TIENI PREMUTO, POI RILASCIA PER SCATTARE", "HALTEN, DANN LOSLASSEN ZUM SPRINTEN"); } }
    public static string LocalizedText_TutoMessage6 { get { return Localize("STRIKE GUARDS TO KNOCK THEM OUT", "FRAPPE LES GARDES POUR LES ASSOMMER", "GOLPEA A LOS GUARDIAS PARA NOQUEARLOS", "COLPISCI LE GUARDIE PER STENDERLE", "SCHLAG DIE WACHEN K.O."); } }

    // Costume select button
    public static string LocalizedText_Equip { get { return Localize("EQUIP", "ÉQUIPER", "EQUIPAR", "EQUIPAGGIA", "AUSRÜSTEN"); } }
    public static string LocalizedText_Get { get { return Localize("GET", "OBTENIR", "CONSEGUIR", "OTTIENI", "HOLEN"); } }
    public static string LocalizedText_Buy { get { return Localize("BUY", "ACHETER", "COMPRAR", "COMPRA", "KAUFEN"); } }

    // Google Play Games sign in / out button
    public static string LocalizedText_Connexion { get { return Localize("SIGN IN", "CONNEXION", "CONECTAR", "ACCEDI", "ANMELDEN"); } }
    public static string LocalizedText_Deconnexion { get { return Localize("SIGN OUT", "DÉCONNEXION", "DESCONECTAR", "ESCI", "ABMELDEN"); } }

    // Daily magic chest
    public static string LocalizedText_MagicChestCooldown { get { return Localize("COME BACK LATER FOR ANOTHER MAGIC CHEST!", "REVIENS PLUS TARD POUR UN AUTRE COFFRE MAGIQUE !", "¡VUELVE MÁS TARDE POR OTRO COFRE MÁGICO!", "TORNA PIÙ TARDI PER UN ALTRO FORZIERE MAGICO!", "KOMM SPÄTER FÜR EINE NEUE ZAUBERTRUHE WIEDER!"); } }
    /// <summary>
    /// The short ticker line and the longer body below make up the chest-ready notification, each
    /// read in the language current when it is fetched.
    /// </summary>
    public static string LocalizedText_MagicChestNotificationTicker { get { return Localize("Your magic chest is ready!", "Ton coffre magique est prêt !", "¡Tu cofre mágico está listo!", "Il tuo forziere magico è pronto!", "Deine Zaubertruhe ist bereit!"); } }
    public static string LocalizedText_MagicChestNotificationText { get { return Localize("The magic chest is full of orbs again. Come and open it!", "Le coffre magique est de nouveau plein d'orbes. Viens l'ouvrir !", "El cofre mágico vuelve a estar lleno de orbes. ¡Ven a abrirlo!", "Il forziere magico è di nuovo pieno di sfere. Vieni ad aprirlo!", "Die Zaubertruhe ist wieder voller Orbs. Komm und öffne sie!"); } }

    // Challenge time left
    public static string LocalizedText_Remaining { get { return Localize("Remaining", "Restant", "Restante", "Rimanente", "Verbleibend"); } }
    /// <summary>
    /// This is a bare word with no number in it; the count of days must be joined to it elsewhere.
    /// </summary>
    public static string LocalizedText_Days { get { return Localize("days", "jours", "días", "giorni", "Tage"); } }
}

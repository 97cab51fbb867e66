/*
 * Static tuning values and store identifiers shared across the game, plus three lookups over the
 * purchase id tables. RewardCodeIsUnlockable checks a code against the non-consumable ids.
 * DailyOffer_GetRealCode strips the daily_ marker and a fixed prefix from a code.
 * GetRewardOrbAmount turns a pack id or a numeric orb code into an orb count.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour {

	public static bool MULTIPLAYER_DEBUG = false;
	/// <summary>
	/// Runtime flag rather than a fixed value; BackgroundSceneLoader sets it from the saved
	/// tutorial state.
	/// </summary>
	public static bool InTutorial = false;
	public static int MissionToLaunch = -1;

	public static int SectionCountEASY = 10;
	public static int SectionCountMEDIUM = 15;
	public static int SectionCountHARD = 15;
    public static int SectionCountEXTREME = 10000;





	public static int DailyReward_Amounts = 200;
	public static int MagicChestMinutesCooldown = 360;
	public static int PowerUpDuration = 12;
    public static int FreeMoneyForAd = 100;
	public static int ParchmentPrice = 500;

	public static int ChestApparitionPercentage = 20;
	public static int PowerUpApparitionPercentage = 25;
	public static int ShopPercentage = 15;
    public static int OrbShopPercentage = 10;
    public static int OrbOnKillPercentage = 30;
	public static int PowerUpFreeWithAdPercentage = 75;
    public static int TeleportFreeWithAdPercentage = 75;
    public static int FreeOrbBonusPercentage = 20;
    public static int FreeOrbBonusAmount = 100;

    public static string LeaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID";
	public static string LeaderboardIdIOS = "rogueNinja_leaderboard_iOS";


	//VidCoin constants
	public static string VidCoinPlacementCodeContinue = "YOUR_VIDCOIN_PLACEMENT_CONTINUE";
	public static string VidCoinPlacementCodeBonus = "YOUR_VIDCOIN_PLACEMENT_BONUS";


	public static int CurrentCharacterSet = 4;
    public static int CurrentMissionSet = 4;

    /// <summary>
    /// Entries must be lowercase, because RewardCodeIsUnlockable lowercases its input before
    /// comparing, so an entry with capitals could not match.
    /// </summary>
    public static string[] IAP_NonConsumableIds = {  

                                                     
                                                   "8_bit_ninja","hood","blinded","kunoichi","samfi","spartan","skeleton","suit","wolf"
    ,"banana","daft","hipster","karateka","plumber","puncher","santa","shaolin","yeti","zombie"

    , "badrobot", "cyprien", "diver", "efkan", "frankenstein", "geisha", "rabbit"

    , "demon","glitch","hydrant","monkey","nurse","policeman","princess","soldier","squirrel"
     
    ,"angel","trinity","dealabs","timmygammer","thegamehuntah","phonecats","rick","potato","trollface","davidplays"
 
    ,  "ranger",
      "imperial", "caribbean", "ghost", "frost"
 
    , "ramen", "exclusive", "amazon", "airbender",

     "captain", "inmate", "rider"

    ,"joker","boss","novice","wizard","pirate","sailor","king","censored","doe" ,
    "elf","gingerbread","missxmas","present","gift","ruru","roro","snowman"
     
    };

    public static string[] IAP_ConsumableIds = { "orb_smallpack", "orb_mediumpack", "orb_bigpack", "orb_giantpack" };
    /// <summary>
    /// Parallel to IAP_ConsumableIds: the count at index i belongs to the id at index i, so both
    /// arrays must keep the same order and length.
    /// </summary>
    public static int[] IAP_OrbPackContent = { 1000, 6000, 12500, 20000};

    /// <summary>
    /// Linear exact-match search over the lowercased code; a null code throws at ToLower.
    /// </summary>
    public static bool RewardCodeIsUnlockable (string code) {
        for (int i = 0; i < IAP_NonConsumableIds.Length; i++) {
            if (string.Equals (code.ToLower (), IAP_NonConsumableIds [i])) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns string.Empty when there is no daily_ marker or too little text after it. For
    /// example, daily_abcdefghiwolf becomes abcdefghiwolf (13 characters), and Substring(9) returns
    /// wolf.
    /// </summary>
    public static string DailyOffer_GetRealCode (string code) {
        // Contains finds daily_ anywhere in the code, and Replace removes every occurrence, not
        // just a leading one.
        if (code.Contains ("daily_")) {
            Debug.Log ("Logging code : " + code);
            string realCode = code.Replace ("daily_", string.Empty);
            // More than nine characters are needed so that Substring(9) leaves at least one;
            // exactly nine returns empty.
            if (realCode.Length > 9) {
                realCode = realCode.Substring (9);
            } else {
                return string.Empty;
            }
            Debug.Log ("Real code : " + realCode);
            return realCode;
        }
        return string.Empty;
    }

    /// <summary>
    /// Known pack ids are checked first: ORB_MEDIUMPACK lowercases to the id at index 1 and returns
    /// 6000. Otherwise a numeric suffix is parsed, so orb_250 or orbs_250 gives 250. Anything else,
    /// or a suffix that does not parse, gives 0.
    /// </summary>
    public static int GetRewardOrbAmount (string code) {
        for (int i = 0; i < IAP_ConsumableIds.Length; i++) {
            if (string.Equals (code.ToLower (), IAP_ConsumableIds [i])) {
                return IAP_OrbPackContent [i];
            }
        }
        // These fallbacks test the code with its original casing, unlike the lowercased pack
        // lookup. orbs_ does not contain orb_, so it reaches the second branch.
        if (code.Contains ("orb_")) {
            int amount = 0;
            if (int.TryParse (code.Replace ("orb_", string.Empty), out amount)) {
                return amount;
            }
        } else if (code.Contains ("orbs_")) {
            int amount = 0;
            if (int.TryParse (code.Replace ("orbs_", string.Empty), out amount)) {
                return amount;
            }
        }
        return 0;
    }

}

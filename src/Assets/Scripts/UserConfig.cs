using UnityEngine;

/// <summary>
/// Static toggles for player settings, each stored in PlayerPrefs as 1 or 0. Sound effects, ambient
/// sound and vibration default to on, while Facebook auto-connect, notifications and gamepad
/// buttons default to off. Every getter except GamepadButtons reads PlayerPrefs on each access.
/// GamepadButtons is cached and reloaded only after SetGamepadButtons marks it changed. Each setter
/// writes its key and, when a GoogleAnalyticsV3 instance exists, logs a "UserConfig" event labelled
/// "True" or "False" with value 1.
/// </summary>
public class UserConfig : MonoBehaviour {
	
	/// <summary>
	/// Each key stores 1 for on and 0 for anything else.
	/// </summary>
	private const string Key_SoundFX = "UserConfig_SoundFX";
	private const string Key_AmbiantSound = "UserConfig_AmbiantSound";
	private const string Key_AutoConnectFacebook = "UserConfig_AutoConnectFacebook";
	private const string Key_Vibration = "UserConfig_Vibration";
	private const string Key_Notifications = "UserConfig_Notifications";
	private const string Key_GamepadButtons = "UserConfig_GamepadButtons";
	
	/// <summary>
	/// Starts true so the first read loads from PlayerPrefs. A write to the key by any path other
	/// than SetGamepadButtons is not seen after that first read.
	/// </summary>
	static bool modifiedGamepadSetting = true;
	static bool cacheGamepadButtons = false;
	
	public static bool GamepadButtons {
		get {
			if(modifiedGamepadSetting)
			{
				// Any stored value other than 1, or a missing key, reads as off.
				cacheGamepadButtons = PlayerPrefs.GetInt(Key_GamepadButtons,0) == 1 ? true : false;
				modifiedGamepadSetting = false;
			}
			return cacheGamepadButtons;
		}
	}
	
	public static bool SoundFX
	{
		get
		{
			// With no saved value the default is 1, so sound effects start enabled.
			if(PlayerPrefs.GetInt(Key_SoundFX,1) == 1)
				return true;
			return false;
		}
	}
	
	public static bool AmbiantSound
	{
		get
		{
			if(PlayerPrefs.GetInt(Key_AmbiantSound,1) == 1)
				return true;
			return false;
		}
	}
	
	public static bool AutoConnectFacebook
	{
		get
		{
			// Defaults to 0, so auto-connect is off until it is enabled.
			if(PlayerPrefs.GetInt(Key_AutoConnectFacebook,0) == 1)
				return true;
			return false;
		}
	}
	
	public static bool Vibration
	{
		get
		{
			if(PlayerPrefs.GetInt(Key_Vibration,1) == 1)
				return true;
			return false;
		}
	}
	
	public static bool Notifications
	{
		get
		{
			// Defaults to 0, so notifications are off until enabled.
			if(PlayerPrefs.GetInt(Key_Notifications,0) == 1)
				return true;
			return false;
		}
	}
	
	public static void SetGamepadButtons(bool isON)
	{
		// Invalidates the cache so the next GamepadButtons read picks up the new value.
		modifiedGamepadSetting = true;
		if(isON)
			PlayerPrefs.SetInt(Key_GamepadButtons,1);
		else
			PlayerPrefs.SetInt(Key_GamepadButtons,0);
		
		// Analytics logging is skipped when no analytics instance exists, and the setting is still
		// saved.
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Gamepad Mode", isON.ToString(), 1);
		}
	}
	
	public static void SetSoundFX(bool isON)
	{
		if(isON)
			PlayerPrefs.SetInt(Key_SoundFX,1);
		else
			PlayerPrefs.SetInt(Key_SoundFX,0);
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Sound FX", isON.ToString(), 1);
		}
	}
	
	public static void SetAmbiantSound(bool isON)
	{
		if(isON)
			PlayerPrefs.SetInt(Key_AmbiantSound,1);
		else
			PlayerPrefs.SetInt(Key_AmbiantSound,0);
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Ambient Sound", isON.ToString(), 1);
		}
	}
	
	public static void SetFacebookAutoLogin(bool isON)
	{
		if(isON)
			PlayerPrefs.SetInt(Key_AutoConnectFacebook,1);
		else
			PlayerPrefs.SetInt(Key_AutoConnectFacebook,0);
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Facebook Login", isON.ToString(), 1);
		}
	}
	
	public static void SetVibration(bool isON)
	{
		if(isON)
			PlayerPrefs.SetInt(Key_Vibration,1);
		else
			PlayerPrefs.SetInt(Key_Vibration,0);
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Vibration", isON.ToString(), 1);
		}
	}
	
	public static void SetNotification(bool isON)
	{
		if(isON)
			PlayerPrefs.SetInt(Key_Notifications,1);
		else
			PlayerPrefs.SetInt(Key_Notifications,0);
		
		if(GoogleAnalyticsV3.instance != null)
		{
			GoogleAnalyticsV3.instance.LogEvent("UserConfig", "Local Notification", isON.ToString(), 1);
		}
	}
}

/*
 * Holds the invested amount for each bonus type in a static list and stores it as a
 * binary-serialized file in the persistent data folder. Asking for a type that has no entry yet
 * appends one set to zero. That entry is only written to disk on the next Save. Load runs once per
 * session, guarded by ProgressionLoaded. If the file is missing, Load starts with an empty list
 * and writes that list out. Save wraps the live list in a container object. Load uses a binder
 * that restricts deserialization to the container, the list, the entry class and the bonus enum.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class LongRunProgression
{
	[System.Serializable]
	public class LRIndividualProgression {
		public LongRunBonusType type;
		public int currentAmount;
		
		public LRIndividualProgression(LongRunBonusType t, int amount) {
			type = t;
			currentAmount = amount;
		}
	}

	[System.Serializable]
	private class LongRunProgressionManager {
		public List<LRIndividualProgression> IndividualProgressions = new List<LRIndividualProgression>();
	}

	// Only lets the save file's own types be deserialized
	private sealed class ProgressionSaveBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves the requested type from its name. Any type outside the allowed set throws,
		/// which makes Deserialize fail.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			// Array types are checked by their element type, so an array of entries passes as long
			// as the entry class is allowed.
			System.Type checkedType = (type != null && type.IsArray) ? type.GetElementType() : type;
			if (checkedType == typeof(LongRunProgressionManager)
				|| checkedType == typeof(List<LRIndividualProgression>)
				|| checkedType == typeof(LRIndividualProgression)
				|| checkedType == typeof(LongRunBonusType))
			{
				return type;
			}
			throw new SerializationException("Unexpected type in save file : " + typeName);
		}
	}
	
	private const string saveFilename = "lrp.sec";
	
	public static bool ProgressionLoaded = false;
	public static List<LRIndividualProgression> InvestedAmounts = new List<LRIndividualProgression>();
	
	//Get the longrun progression of one specific bonustype, create it if it wasn't created before
	public static LRIndividualProgression GetLRIndividualProgression(LongRunBonusType t) {
		
		foreach (LRIndividualProgression progression in InvestedAmounts){
			if(progression.type.Equals(t)){
				return progression;
			}
		}
		
		// The new entry exists only in memory until Save is called.
		InvestedAmounts.Add(new LRIndividualProgression(t,0));
		return InvestedAmounts[InvestedAmounts.Count-1];
	}
	
	#region simpleAccess
	public static int GetInvestedAmount(LongRunBonusType t) {
		return GetLRIndividualProgression(t).currentAmount;
	}
	
	public static void AddToInvestedAmount(LongRunBonusType t, int n) {
		LRIndividualProgression progression = GetLRIndividualProgression(t);
		// The entry is a class, so this changes the instance held in InvestedAmounts directly.
		progression.currentAmount += n;
	}

	#endregion simpleAccess
	
	#region saveLoad
	public static string GetSaveFilePath() {
		return Path.Combine(Application.persistentDataPath,saveFilename);
	}
	
	public static void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs = File.Create(GetSaveFilePath());
		
		LongRunProgressionManager lrpm = new LongRunProgressionManager();

		// The live list is assigned by reference and serialized as it stands.
		lrpm.IndividualProgressions = InvestedAmounts;
		bf.Serialize(fs,lrpm);
		fs.Close();
	}
	
	public static void Load() 
	{
		// Later calls do nothing, so after the first load the in-memory list is the only source of
		// truth.
		if(ProgressionLoaded) {
			return;
		}
		if (File.Exists(GetSaveFilePath()))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new ProgressionSaveBinder();
			FileStream fs = File.Open(GetSaveFilePath(), FileMode.Open);
			LongRunProgressionManager lrpm;
			// The stream is closed even if deserialization throws. The exception still propagates,
			// which leaves ProgressionLoaded false.
			try {
				lrpm = (LongRunProgressionManager)bf.Deserialize(fs);
			} finally {
				fs.Close();
			}
			
			InvestedAmounts = lrpm.IndividualProgressions;
		} else
		{
			Debug.LogWarning("No file to load at path : " + GetSaveFilePath());
			InvestedAmounts = new List<LRIndividualProgression>();
			// Writes the empty list so that the next Load finds a file.
			Save();
		}
		ProgressionLoaded = true;
	}
	#endregion saveLoad
}

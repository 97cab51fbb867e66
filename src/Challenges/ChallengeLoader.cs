/*
 * Saves and restores the manager's challenges as one binary-serialized ChallengeState file under
 * Application.persistentDataPath. Saving snapshots the three timed slots and the running list.
 * Loading deserializes through a binder that limits which types may appear, then hands the result
 * to ChallengesManager.RestoreAllChallenges. Both directions report the outcome by firing an event
 * whose Hashtable holds a success flag and a message, instead of throwing for serialization
 * errors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class ChallengeLoader {
	#region Members
	const string saveFilename = "chlngs.sec";

	ChallengesManager challengeManager;
	#endregion


	public ChallengeLoader(ChallengesManager challengeManager) {
		this.challengeManager = challengeManager;
	}


	public string GetSaveFilePath() {
		return Path.Combine(Application.persistentDataPath, saveFilename);
	}

	public void SaveAllChallenges() {
		BinaryFormatter formatter = new BinaryFormatter();
		// File.Create replaces any existing save. It sits outside the try, so only serialization
		// failures become a failed CHALLENGES_SAVED event.
		FileStream file = File.Create(GetSaveFilePath());

		bool success = true;
		string message = string.Empty;
		ChallengeState challengeState = new ChallengeState();

		// These read the manager's properties, which log an error and yield null for an empty
		// slot; ChallengesManager.Start saves only after FillChallenges has filled all three.
		challengeState.Daily1 = challengeManager.Daily1;
		challengeState.Daily2 = challengeManager.Daily2;
		challengeState.Weekly = challengeManager.Weekly;
		foreach(Challenge challenge in challengeManager.runningChallenges) {
			challengeState.AddChallenge(challenge);
		}

		try{
			formatter.Serialize(file, challengeState);
			message = "Saved file to : " + GetSaveFilePath();
		}catch(Exception e) {
			success = false;
			message = "Unable to serialize Challenges: " + e.ToString();
		}

		file.Close();

		EventManager.Instance.FireEvent(EventType.CHALLENGES_SAVED, new Hashtable() { {"success", success}, {"message", message} });
	}

	public void LoadAllChallenges() {
		bool success = true;
		string message = string.Empty;
		ChallengeState challengeState = null;

		if(File.Exists(GetSaveFilePath())) {
			BinaryFormatter formatter = new BinaryFormatter();
			// Every type name in the stream is resolved through ChallengeSaveBinder, whose
			// exception for a rejected type lands in the catch below as a failed load.
			formatter.Binder = new ChallengeSaveBinder();
			FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);

			try{
				challengeState = (ChallengeState) formatter.Deserialize(file);
				message = "Loaded file from : " + GetSaveFilePath();
			}catch(Exception e) {
				success = false;
				message = "Unable to deserialize Challenges: " + e.ToString();

				Debug.Log(message);
			}

			file.Close();
		}else {
			success = false;
			message = "No file to load at path : " + GetSaveFilePath();
			Debug.LogWarning(message);
		}

		// A missing file or a failed read leaves the manager untouched, but CHALLENGES_LOADED
		// still fires with success false.
		if(success && challengeState != null) {
			challengeManager.RestoreAllChallenges(challengeState);
		}

		EventManager.Instance.FireEvent(EventType.CHALLENGES_LOADED, new Hashtable() { {"success", success}, {"message", message} });
	}


	public void SaveChallengeMemory() {
		Debug.Log("TODO Save memory");
	}
	
	public void LoadChallengeMemory() {
		Debug.Log("TODO Load memory");
	}


	/// <summary>
	/// Resolves each assembly and type name from the save stream to a Type, and throws
	/// SerializationException unless the type resolves and passes IsAllowed.
	/// </summary>
	internal sealed class ChallengeSaveBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			// With throwOnError false an unknown name yields null, so it is rejected by the same
			// exception as a disallowed type.
			Type type = Type.GetType(typeName + ", " + assemblyName, false);

			if(type == null || !IsAllowed(type)) {
				throw new SerializationException("Unexpected type in challenge save: " + typeName);
			}

			return type;
		}

		/// <summary>
		/// Allowed types are: arrays of an allowed element type, anything in ChallengeState's
		/// assembly, primitives, enums, string, DateTime, TimeSpan, decimal, and
		/// System.Collections.Generic types whose every type argument is allowed. For example,
		/// List&lt;Challenge&gt; passes, while a generic with a System.Type argument fails.
		/// </summary>
		static bool IsAllowed(Type type) {
			if(type.IsArray) {
				return IsAllowed(type.GetElementType());
			}

			// This covers ChallengeState itself and every challenge class in the same assembly.
			if(type.Assembly == typeof(ChallengeState).Assembly) {
				return true;
			}

			if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
			   || type == typeof(TimeSpan) || type == typeof(decimal)) {
				return true;
			}

			if(type.IsGenericType && type.Namespace == "System.Collections.Generic") {
				foreach(Type arg in type.GetGenericArguments()) {
					if(!IsAllowed(arg)) {
						return false;
					}
				}
				return true;
			}

			return false;
		}
	}
}


/// <summary>
/// Serializable snapshot written by SaveAllChallenges: the running challenges plus the two daily
/// slots and the weekly slot. The constructor creates the list so AddChallenge works immediately.
/// </summary>
[Serializable]
public class ChallengeState {
	public List<Challenge> challenges;


	public Challenge Daily1;
	public Challenge Daily2;
	public Challenge Weekly;




	public ChallengeState() {
		this.challenges = new List<Challenge>();
	}


	public void AddChallenge(Challenge challenge) {
		challenges.Add(challenge);
	}
}

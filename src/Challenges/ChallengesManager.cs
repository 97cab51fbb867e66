/*
 * Owns the game's challenges as a scene singleton: a running list, a finished list, and three
 * timed slots, two dailies in four-hour windows and a weekly one starting on Monday. Challenges
 * subscribe to game events through Listen, which records each subscription per challenge so Forget
 * and EndChallenge can remove them. Start runs the lifecycle in order: load the saved state, drop
 * expired slots, generate replacements, save, then set the ready flag and fire CHALLENGES_READY.
 * Awake must run first because it creates the collections and the type pool that these steps rely
 * on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChallengesManager : MonoBehaviour {

	#region Members
	static object _lock = new object();
	/// <summary>
	/// Assigned by the Instance getter, either to a component found in the scene or to a newly
	/// created one.
	/// </summary>
	public static ChallengesManager _instance;

	// Running Challenges
	public List<Challenge> runningChallenges;
	Challenge m_Daily1;
	/// <summary>
	/// Logs an error and returns null for an empty slot; ChallengeLoader reads this property when
	/// saving.
	/// </summary>
	public Challenge Daily1 { 
		get {
			if(m_Daily1 != null) {
				return m_Daily1;
			}else {
				Debug.LogError ("No Daily 1 Challenge.");
				return null;
			}
		}
	}
	Challenge m_Daily2;
	public Challenge Daily2 {
		get {
			if(m_Daily2 != null) {
				return m_Daily2;
			}else {
				Debug.LogError ("No Daily 2 Challenge.");
				return null;
			}
		}
	}
	Challenge m_Weekly;
	public Challenge Weekly {
		get {
			if(m_Weekly != null) {
				return m_Weekly;
			}else {
				Debug.LogError ("No Weekly Challenge.");
				return null;
			}
		}
	}

	// Succeeded Challenges
	public List<Challenge> finishedChallenges;

	// Misc
	public int nbSimultaneousChallenge;

	// Listeners
	Dictionary<Challenge, List<KeyValuePair<EventType, EventAction>>> challengesListeners;


	// Challenges Memory
	Dictionary<ChallengeType, ChallengeInfo> challengeMemory;
	/// <summary>
	/// Pool that daily and weekly challenges are drawn from; CreateNewChallengeMemory also builds
	/// one ChallengeInfo per entry.
	/// </summary>
	List<ChallengeType> challengeTypeList;

	public bool ChallengesAreReady;
	#endregion


	public ChallengesManager() {
	}


	#region Start & Init
	/// <summary>
	/// Creates the collections before any Listen or AddChallenge call; Start and restored
	/// challenges depend on them.
	/// </summary>
	void Awake() {
		runningChallenges = new List<Challenge>();
		finishedChallenges = new List<Challenge>();
		challengesListeners = new Dictionary<Challenge, List<KeyValuePair<EventType, EventAction>>>();
		challengeTypeList = new List<ChallengeType>();

		PopulateChallengeTypeList();
	}

	/// <summary>
	/// Loading comes first so that restored slots are kept. Expired slots are then cleared so that
	/// FillChallenges regenerates exactly those. Saving after filling writes all three slots.
	/// </summary>
	void Start() {
		LoadAllChallenges();
		DeleteExpiredChallenges();
		FillChallenges();
		SaveAllChallenges();
		
		ChallengesAreReady = true;
		EventManager.Instance.FireEvent(EventType.CHALLENGES_READY, new Hashtable());
	}
	#endregion


	#region Daily Challenges
	public void DeleteExpiredChallenges() {
		// Each check uses local DateTime.Now. Forget unsubscribes the challenge before the slot is
		// nulled, so the dropped challenge stops receiving events, and the null slot is what
		// FillChallenges refills.
		if(m_Daily1 != null && m_Daily1.ExpirationDate < System.DateTime.Now) {
			Forget(m_Daily1);
			m_Daily1 = null;
		}
		
		if(m_Daily2 != null && m_Daily2.ExpirationDate < System.DateTime.Now) {
			Forget(m_Daily2);
			m_Daily2 = null;
		}
		
		if(m_Weekly != null && m_Weekly.ExpirationDate < System.DateTime.Now) {
			Forget(m_Weekly);
			m_Weekly = null;
		}
	}

	public void FillChallenges() {
		System.DateTime now = System.DateTime.Now;
		// The hour is floored to a multiple of 4, e.g. 14:37 becomes 12, so a daily created then
		// gets a window starting at 12:00 and lasting 4 hours.
		int currentHour = (now.Hour / 4) * 4;
		System.DateTime dailyDate = new System.DateTime(now.Year, now.Month, now.Day, currentHour, 0, 0);

		if(m_Daily1 == null) {
			// Random.Range with ints excludes the maximum, so daily levels are 0 to 6 and the
			// weekly level is 7 to 10.
			m_Daily1 = GenerateNewDailyChallenge(Random.Range(0, 7));
			m_Daily1.SetDates(dailyDate, System.TimeSpan.FromHours(4));
		}
		
		if(m_Daily2 == null) {
			// This is rerolled until its type differs from Daily1's type.
			m_Daily2 = GenerateDifferentDailyChallenge(m_Daily1.type, Random.Range(0, 7));
			m_Daily2.SetDates(dailyDate, System.TimeSpan.FromHours(4));
		}

		System.TimeSpan referentialDate;
		// Computes the days since Monday; Sunday counts as 6, so the weekly window always starts
		// on a Monday.
		switch(now.DayOfWeek) {
		case System.DayOfWeek.Sunday:
			referentialDate = System.TimeSpan.FromDays(6);
			break;
			
		case System.DayOfWeek.Monday:
			referentialDate = System.TimeSpan.FromDays(0);
			break;
			
		case System.DayOfWeek.Tuesday:
			referentialDate = System.TimeSpan.FromDays(1);
			break;
			
		case System.DayOfWeek.Wednesday:
			referentialDate = System.TimeSpan.FromDays(2);
			break;
			
		case System.DayOfWeek.Thursday:
			referentialDate = System.TimeSpan.FromDays(3);
			break;
			
		case System.DayOfWeek.Friday:
			referentialDate = System.TimeSpan.FromDays(4);
			break;
			
		case System.DayOfWeek.Saturday:
			referentialDate = System.TimeSpan.FromDays(5);
			break;
			
		default:
			referentialDate = System.TimeSpan.FromDays(0);
			break;
		}

		// For example, on a Wednesday the 14th this gives Monday the 12th at midnight, with a
		// seven-day window.
		dailyDate = new System.DateTime(now.Year, now.Month, now.Day) - referentialDate;
		if(m_Weekly == null) {
			// Excludes both daily types, so all three slots differ when the rerolls allow it.
			m_Weekly = GenerateDifferentDailyChallenge(m_Daily1.type, m_Daily2.type, Random.Range(7, 11));
			m_Weekly.SetDates(dailyDate, System.TimeSpan.FromDays(7));
		}
	}
	#endregion


	#region Management
	public void AddChallenge(Challenge challenge) {
		runningChallenges.Add (challenge);
	}


	/// <summary>
	/// Subscribes to EventManager at once and records the pair so Forget can remove exactly these
	/// delegates; calling a challenge's Init again records another pair.
	/// </summary>
	public void Listen(Challenge challenge, EventType type, EventAction action) {
		EventManager.Instance.Listen(type, action);

		if(!challengesListeners.ContainsKey(challenge)) {
			challengesListeners.Add(challenge, new List<KeyValuePair<EventType, EventAction>>());
		}

		challengesListeners[challenge].Add(new KeyValuePair<EventType, EventAction>(type, action));
	}

	/// <summary>
	/// Does nothing for a challenge that never called Listen; otherwise it unsubscribes every pair
	/// recorded for it.
	/// </summary>
	public void Forget(Challenge challenge) {
		if(!challengesListeners.ContainsKey(challenge)) {
			return;
		}

		foreach(KeyValuePair<EventType, EventAction> kvp in challengesListeners[challenge]) {
			EventManager.Instance.Forget(kvp.Key, kvp.Value);
		}
	}
	#endregion


	#region Infos
	public void PopulateChallengeTypeList() {
		// Holds eight types, so GenerateNewDailyChallenge draws an index from 0 to 7.
		challengeTypeList = new List<ChallengeType>() {
			ChallengeType.PickUpXPreciousItems,
			ChallengeType.KnockOutXEnemies,
			ChallengeType.DiveIntoWaterXTimes,
			ChallengeType.BlinkXTimes,
			ChallengeType.RunXCasesOnWater,
			ChallengeType.CollectXOrbs,
			ChallengeType.RetryXTimes,
			ChallengeType.ScoreX
		};
	}

	/// <summary>
	/// Must run before GetFinishedChallenges indexes into the memory; LoadChallengeMemory calls it
	/// when no memory exists.
	/// </summary>
	public void CreateNewChallengeMemory() {
		challengeMemory = new Dictionary<ChallengeType, ChallengeInfo>();

		foreach(ChallengeType type in challengeTypeList) {
			challengeMemory[type] = new ChallengeInfo(type);
		}
	}

	public Challenge GenerateNewDailyChallenge() {
		return GenerateNewDailyChallenge(0);
	}

	public Challenge GenerateNewDailyChallenge(int level) {
		// Picks a type uniformly from the pool and leaves building the challenge at the given
		// level to ChallengeFactory.
		int typeChallenge = Random.Range(0, challengeTypeList.Count);
		ChallengeType type = challengeTypeList[typeChallenge];
		return ChallengeFactory.CreateNewChallenge(type, level);
	}

	public Challenge GenerateDifferentDailyChallenge(ChallengeType t1, int level) {
		// Passing t1 twice excludes only that one type.
		return GenerateDifferentDailyChallenge(t1, t1, level);
	}

	public Challenge GenerateDifferentDailyChallenge(ChallengeType t1, ChallengeType t2, int level) {
		Challenge challenge = GenerateNewDailyChallenge(level);
		int count = 0;

		// Allows at most 100 rerolls; after that the last draw is returned even if its type
		// matches an excluded one.
		while(challenge.type == t1 || challenge.type == t2) {
			challenge = GenerateNewDailyChallenge(level);
			count++;

			if(count >= 100) {
				break;
			}
		}
		
		return challenge;
	}
	#endregion


	#region Workflow
	/// <summary>
	/// Moves the challenge from the running list to the finished list and unsubscribes its
	/// listeners so no further events reach it.
	/// </summary>
	public void EndChallenge(Challenge challenge) {
		runningChallenges.Remove(challenge);
		finishedChallenges.Add(challenge);
		Forget(challenge);
	}
	#endregion


	#region Get Successed Challenges
	public List<Challenge> GetFinishedChallenges() {
		// Requires that challengeMemory exists and holds every finished type; otherwise the
		// indexer throws. UNDEFINED challenges are skipped.
		foreach(Challenge challenge in finishedChallenges) {
			if(challenge.type != ChallengeType.UNDEFINED) {
				challengeMemory[challenge.type].UpdateLastSuccessChallenge(challenge);
			}
		}

		return finishedChallenges;
	}
	#endregion


	#region Filling
	public void FillChallengeList() {
		FlushChallenges();

		// For example, 3 allowed and 1 running adds 2. A negative result logs an error, and the
		// loop then adds nothing.
		int nbToAdd = nbSimultaneousChallenge - runningChallenges.Count;
		
		if(nbToAdd < 0 || nbToAdd > nbSimultaneousChallenge) {
			Debug.LogError("[ChallengeManager] Error in number of challenges to add:\n" + "Running: " + runningChallenges.Count + 
			               ", simultaneous allowed: " + nbSimultaneousChallenge + ", nb to add: " + nbToAdd);
		}

		for(int i = 0; i < nbToAdd; ++i) {
			// Uses the level-0 overload and sets no dates on the challenge.
			Challenge challenge = GenerateNewDailyChallenge();

			if(challenge != null) {
				AddChallenge(challenge);
			}else {
				Debug.LogError("[ChallengeManager] Error while generating new Challenge");
			}
		}
	}

	public void FlushChallenges() {
		Debug.LogWarning("FlushChallenges - Not yet implemented");
	}
	#endregion


	#region Save & Load
	public void SaveAllChallenges() {
		// A fresh loader is created per call; it reads the slots and running list from this
		// manager.
		ChallengeLoader loader = new ChallengeLoader(this);
		
		loader.SaveAllChallenges();
	}

	public void LoadAllChallenges() {
		ChallengeLoader loader = new ChallengeLoader(this);
		loader.LoadAllChallenges();
	}




	public void RestoreAllChallenges(ChallengeState challengeState) {
		// Each restored challenge is re-initialized to re-subscribe its handlers, because
		// subscriptions live in this manager and EventManager rather than in the saved state.
		foreach(Challenge challenge in challengeState.challenges) {
			AddChallenge(challenge);
			challenge.Init();
		}

		// Expects all three slots in the save. A null slot throws on Init, which escapes the
		// loader before CHALLENGES_LOADED fires.
		this.m_Daily1 = challengeState.Daily1;
		this.m_Daily1.Init();
		
		this.m_Daily2 = challengeState.Daily2;
		this.m_Daily2.Init();
		
		this.m_Weekly = challengeState.Weekly;
		this.m_Weekly.Init();
	}
	#endregion



	#region Memory
	public void SaveChallengeMemory() {
	}
	
	public void LoadChallengeMemory() {
		ChallengeLoader loader = new ChallengeLoader(this);
		loader.LoadChallengeMemory();
		
		// A memory is created only when the loader left none.
		if(challengeMemory == null) {
			CreateNewChallengeMemory();
		}
	}
	#endregion




	public void Ping() {
		Debug.Log("Hello from Challenge Manager");
	}


	public static ChallengesManager Instance {
		get {
			// The lock makes concurrent callers share a single lookup or creation.
			lock(_lock) {
				if(_instance == null) {
					_instance = (ChallengesManager) FindObjectOfType(typeof(ChallengesManager));
					
					// When several exist, it logs an error and returns the first one found,
					// without creating another.
					if (FindObjectsOfType(typeof(ChallengesManager)).Length > 1) {
						Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
						return _instance;
					}
					
					if (_instance == null) {
						// AddComponent runs Awake immediately on the new active object, so the
						// collections exist before the caller uses the instance. DontDestroyOnLoad
						// keeps it across scene loads.
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<ChallengesManager>();
						singleton.name = "(singleton) " + typeof(ChallengesManager).ToString();
						
						DontDestroyOnLoad(singleton);
						
						Debug.Log("[Singleton] An instance of " + typeof(ChallengesManager) + 
						          " is needed in the scene, so '" + singleton +
						          "' was created with DontDestroyOnLoad.");
					}
				}
				
				return _instance;
			}
		}
	}
}

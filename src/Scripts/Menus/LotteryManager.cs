/*
 * Gives lazy singleton access to the lottery logic and picks rewards. The reward pool holds one
 * reward for each unlockable in the inspector list that is still locked. The pool is rebuilt
 * before every draw, so GetRandomReward picks uniformly among what is still locked. ObtainReward
 * adds a reward's money and unlockable to the player's collection. A separate picker chooses a
 * reward type from cumulative steps built out of rewardWeights.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryManager : MonoBehaviour {
	#region Singleton class: LotteryManager
	
	public static LotteryManager _instance;

	private static object _lock = new object();
	
	public static LotteryManager Instance
	{
		get
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					// Looks for an existing component in the scene first. If more than one is
					// found, it logs an error and returns the found one without creating anything.
					_instance = (LotteryManager)FindObjectOfType(typeof(LotteryManager));
					
					if ( FindObjectsOfType(typeof(LotteryManager)).Length > 1 )
					{
						Debug.LogError("[Singleton] Something went really wrong "+
						               " - there should never be more than 1 singleton!"+
						               " Reopenning the scene might fix it.");
						return _instance;
					}
					
					// If there is none in the scene, a new GameObject is created with the
					// component and kept across scene loads.
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<LotteryManager>();
						singleton.name = "(singleton) "+ typeof(LotteryManager).ToString();
						
						DontDestroyOnLoad(singleton);
						
						Debug.Log("[Singleton] An instance of " + typeof(LotteryManager) + 
						          " is needed in the scene, so '" + singleton +
						          "' was created with DontDestroyOnLoad.");
					}
				}
				return _instance;
			}
		}
	}
	#endregion
	
	private Dictionary<RewardType, int> rewardWeights;
	private Dictionary<RewardType, float> rewardSteps;
	
	private int sum;
	
	private List<Reward> rewardList = new List<Reward>();
	public List<Unlockable> unlockables;
	
	public int RewardCount {
		get{
			return rewardList.Count;
	}

	}
	public void Awake () {
		InitRewardList();
	}

	public void InitRewardList(){
		rewardList.Clear();
		foreach(Unlockable u in unlockables){
			if(!u.IsUnlocked){
				rewardList.Add(new Reward(new UnlockableInCollection(u.ItemRealId)));
			}
		}
	}
	
	/// <summary>
	/// Each type gets the fraction of total weight that comes before it. For example, weights A=1
	/// and B=3 give sum 4 and steps A=0, B=0.25. Both loops walk the same unchanged dictionary, so
	/// their orders match.
	/// </summary>
	private void ProcessRewardSteps(){
		rewardSteps = new Dictionary<RewardType, float>();
		
		sum = 0;
		foreach(KeyValuePair<RewardType, int> kvp in rewardWeights){
			sum += kvp.Value;
		}
		
		float current = 0f;
		foreach(KeyValuePair<RewardType, int> kvp in rewardWeights){
			rewardSteps.Add(kvp.Key, current);
			
			current += (float)kvp.Value/(float)sum;
		}
	}
	
	/// <summary>
	/// Walks the steps, remembering the last type whose step is below rand, and returns it at the
	/// first step that is not below. With steps A=0 and B=0.25, rand 0.1 returns A and rand 0.6
	/// passes both steps and returns B.
	/// </summary>
	public RewardType GetRandomRewardType(){
		
		// Reseeds from the clock ticks, truncated to int, before every draw.
		Random.seed = (int)System.DateTime.Now.Ticks;
		
		float rand = Random.value;
		
		float prev = 0f;
		
		RewardType prevType = RewardType.UNDEFINED;
		RewardType type = RewardType.UNDEFINED;
		
		foreach(KeyValuePair<RewardType, float> kvp in rewardSteps){
			type = kvp.Key;
			if(rand > kvp.Value){
				prevType = type;
				prev += kvp.Value;
			}else{
				return prevType;
			}
		}
		return type;
	}
	
	public Reward GetRandomReward(){
		// The pool is rebuilt first so that items unlocked since the last draw are left out. An
		// empty pool has no valid index, so RewardCount must be above zero before calling.
		InitRewardList();
		int rand = Random.Range(0, rewardList.Count);
		return rewardList[rand];
	}
		
	public void ObtainReward(Reward reward){
		
		// Money is saved immediately, and the unlockable is added afterwards.
		if(reward.money != 0){
			GameManager.Instance.AddMoney(reward.money);
			
			UserCollection.Instance.Save();
		}
		if(reward.unlockable != null){
			UserCollection.Instance.AddItemToCollection(reward.unlockable);
		}
	}
	
	/*
	 * Just a ping method to see if the singleton is loading correctly
	 */ 
	public void Ping(){
		Debug.Log("Hello from Lottery Manager");
	}
}

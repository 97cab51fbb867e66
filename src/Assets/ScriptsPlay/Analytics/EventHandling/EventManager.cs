/*
 * Routes tracking events to the callbacks registered for each event type, through one scene-level
 * singleton. Listen appends a callback to its type's list. Forget only queues a removal, and the
 * queue is applied at the start of the next FireEvent. When a new manager wakes, it replaces the
 * old one and carries over only the callbacks whose target is a Challenge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class  EventManager : MonoBehaviour {
	public static EventManager Instance;

	private Dictionary<EventType, List<EventAction>> eventMapping;
	private List<KeyValuePair<EventType, EventAction>> listenersToRemove;

	private bool shouldFlushList;

	void Awake() {
		Dictionary<EventType, List<EventAction>> kept = new Dictionary<EventType, List<EventAction>>();
		// Casting to object skips Unity's overloaded null check, so a destroyed but
		// still-referenced old manager still hands over its Challenge listeners.
		if((object)Instance != null) {
			Instance.FlushListenersToRemove();
			foreach(var pair in Instance.eventMapping) {
				kept[pair.Key] = pair.Value.FindAll(a => a.Target is Challenge); // the challenges live across scenes
			}
		}
		// Unity's null check is used here, so only a live old manager is cleared and destroyed.
		if(Instance != null) {
			Instance.eventMapping.Clear();
			Destroy(Instance);
		}

		Instance = this;

		if(eventMapping != null) {
			eventMapping.Clear();
		}
		eventMapping = kept;
		listenersToRemove = new List<KeyValuePair<EventType, EventAction>>();
		shouldFlushList = true;


		// Static listener lists on Bomb and Enemy are reset each time a manager wakes.
		Bomb.ClearEventListeners();
		Enemy.ClearEventListeners();

	}



	public void FireEvent(EventType type) {
		FireEvent(new TrackingEvent(type));
	}

	public void FireEvent(EventType type, Hashtable payload) {
		FireEvent(new TrackingEvent(type, payload));
	}

	public void FireEvent(TrackingEvent evt) {
		if(shouldFlushList) {
			FlushListenersToRemove();
		}
		if(eventMapping.ContainsKey(evt.type)) {
			List<EventAction> actions = eventMapping[evt.type];

			for(int i = 0; i < actions.Count; i++) {
				// A null entry, or a delegate with a null Target (as with static methods), is
				// skipped.
				if(actions[i] != null && actions[i].Target != null) {
					actions[i](evt);
				}
			}
		}
	}

	/// <summary>
	/// The returned index is the callback's position when it was added; later removals can shift
	/// it.
	/// </summary>
	public int Listen(EventType type, EventAction action) {
		if(!eventMapping.ContainsKey(type)) {
			eventMapping.Add(type, new List<EventAction>());
		}
		eventMapping[type].Add(action);
		return eventMapping[type].Count - 1;
	}

	public void Forget(EventType type, EventAction action) {
		if(!eventMapping.ContainsKey(type)) {
			return;
		}
		// Removal is only queued here and takes effect when FireEvent next flushes the queue.
		MarkActionToRemove(type, action);
	}

	void MarkActionToRemove(EventType type, EventAction action) {
		listenersToRemove.Add(new KeyValuePair<EventType, EventAction>(type, action));
		shouldFlushList = true;
	}

	void FlushListenersToRemove() {
		foreach(var pair in listenersToRemove) {
			RemoveAction(pair);
		}
		listenersToRemove.Clear();
		shouldFlushList = false;
	}

	void RemoveAction(KeyValuePair<EventType, EventAction> typeAction) {
		// List.Remove drops only the first matching callback, so a callback added twice needs two
		// Forget calls, and an absent one is ignored.
		eventMapping[typeAction.Key].Remove(typeAction.Value);
	}

	public void Ping() {
		Debug.Log("Hello from Event Manager");
	}
}

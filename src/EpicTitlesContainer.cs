/*
 * In Awake, indexes the GUIEpicSequence components found under this object, inactive ones
 * included, by their EpicTitleId. Four of them are exposed as properties, each returning null when
 * no child has that id. Every registered sequence is stopped when the actor's full-hit event fires
 * or the game enters the paused state.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpicTitlesContainer : SingletonMonoBehaviour<EpicTitlesContainer>
{
	private Dictionary<EpicTitleId, GUIEpicSequence> epicTitlesDictionary = new Dictionary<EpicTitleId, GUIEpicSequence>();
	
	public GUIEpicSequence DashEpic { get { return GetSequenceById(EpicTitleId.Dash); } }
	public GUIEpicSequence SecondWind { get { return GetSequenceById(EpicTitleId.SecondWind); } }
	public GUIEpicSequence GoalReached { get { return GetSequenceById(EpicTitleId.GoalReached); } }
	public GUIEpicSequence RunShootDestroy { get { return GetSequenceById(EpicTitleId.RunShootDestroy); } }

	protected override void Awake()
	{
		InitializeEpicTitles();
	}

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means a disabled container reacts to
		// neither event.
		Actor.FullHitEvent += StopAllSequences;
		GameStateMachine.StateChanged += GameStateMachine_StateChanged;
	}

	void OnDisable()
	{
		Actor.FullHitEvent -= StopAllSequences;
		GameStateMachine.StateChanged -= GameStateMachine_StateChanged;
	}

	GUIEpicSequence GetSequenceById(EpicTitleId id)
	{
		if(epicTitlesDictionary.ContainsKey(id))
		{
			return epicTitlesDictionary[id];
		}
		
		return null;
	}

	void StopAllSequences()
	{
		foreach(GUIEpicSequence seq in epicTitlesDictionary.Values)
		{
			seq.Stop();
		}
	}

	void GameStateMachine_StateChanged(GameState newState)
	{
		if(newState == GameState.IsPaused)
		{
			StopAllSequences();
		}
	}

	void InitializeEpicTitles()
	{
		// The dictionary is rebuilt from scratch, so a repeat call does not keep stale entries.
		epicTitlesDictionary = new Dictionary<EpicTitleId, GUIEpicSequence>();
		GUIEpicSequence[] epicTitles = GetComponentsInChildren<GUIEpicSequence>(true);
		
		if(epicTitles != null)
		{
			foreach(GUIEpicSequence title in epicTitles)
			{
				// When ids are duplicated, the first child found keeps the slot and later ones are
				// only logged, so those are never returned or stopped.
				if(!epicTitlesDictionary.ContainsKey(title.EpicTitleId))
				{
					epicTitlesDictionary.Add(title.EpicTitleId, title);
				}
				else
				{
					Debug.LogWarning("Multiple epic title sequences have the same epic title id : " + title.EpicTitleId);
				}
			}
		}
	}
}

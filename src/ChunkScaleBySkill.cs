/*
 * Tracks how many runs in a row lasted longer than timeForSuccess. From that streak it picks a
 * scale table whose reduction the spawner subtracts from its chunk scale multiplier. A run start
 * clears the reduction. The first full hit of each run updates the streak and the table. Update
 * applies the table's percentage once the running time passes the table's threshold.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(ChunkSpawner))]
public class ChunkScaleBySkill : MonoBehaviour
{
    #region Fields

	[SerializeField]
	private float timeForSuccess;
    [SerializeField]
    private ScaleTable[] scaleTable;

	[NonSerialized]
	public float skillChunkScaleReduction;

	private ScaleTable currentTable;
	private bool isNewSession;
	private int successRunsCount;
	private float nextTime;

    #endregion

    #region Methods

    private void Start()
    {
        Actor.FullHitEvent += BuddyDeath; 
        Actor.RunStartedEvent += StartRun;
    }

    /// <summary>
    /// Returns the last table in array order whose successRuns is below the streak. With a streak
    /// of 3 and tables for 0, 2 and 5, it picks the table for 2. Returns null when no table
    /// qualifies.
    /// </summary>
    private ScaleTable CurrentTable()
    {
		ScaleTable ret = null;
        foreach (ScaleTable t in scaleTable)
        {
            if(successRunsCount > t.successRuns)
            {
				ret = t;
            }
        }
		return ret;
    }

	private void StartRun()
	{
		isNewSession = true;
		skillChunkScaleReduction = 0;
	}

	private void BuddyDeath()
	{
		// Only the first full hit after a run start counts toward the streak.
		if(isNewSession)
		{
			if(SingletonMonoBehaviour<Actor>.Instance.RunningTime > timeForSuccess)
			{
				successRunsCount++;
				currentTable = CurrentTable();
			}
			else
			{
				successRunsCount = 0;
				currentTable = CurrentTable();
			}
			isNewSession = false;
		}
	}

	private void Update()
	{
		if(currentTable != null && SingletonMonoBehaviour<Actor>.Instance.RunningTime > currentTable.enableRunTime)
		{
			// Converts the percentage to a fraction; 20 becomes 0.2.
			skillChunkScaleReduction = currentTable.scaleReductionPercent*0.01f;
		}
	}
    #endregion

    [Serializable]
    public class ScaleTable
    {
        public int successRuns;
        public float scaleReductionPercent;
        public float enableRunTime;
    }
}

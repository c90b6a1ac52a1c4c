using System;
using UnityEngine;

/// <summary>
/// A piece of track. Its transform sits at the chunk's centre; the size runs along z and is
/// stretched by ChunkScale. Push hands the chunk back (the spawners drop it from their lists),
/// Pop takes it into play again.
/// </summary>
public class Chunk : MonoBehaviour
{
	public static event Action<Chunk> OnRemoveChunk;

	[SerializeField]
	private float chunkSize = 40f;
	[SerializeField]
	private float heightCorrection;
	[SerializeField]
	private float distanceToPutInPool = 20f;
	[SerializeField]
	private bool shouldPlayCollectCoinsVoiceover;
	[SerializeField]
	private bool useOwnScaleMultiplier;
	[SerializeField]
	private float scaleMultiplier = 1f;
	[SerializeField]
	private bool isCustomCreated;
	[SerializeField]
	private DecorLocationType location;

	[NonSerialized]
	public float chunkScaleNonmultiplied = 1f;
	[NonSerialized]
	public string description;

	private float chunkScale = 1f;
	private Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	/// <summary>
	/// Stretches the chunk along z: a 40 long chunk at scale 1.5 is 60 long.
	/// </summary>
	public float ChunkScale
	{
		get { return chunkScale; }
		set
		{
			chunkScale = value;
			Vector3 scale = CachedTransform.localScale;
			scale.z = value;
			CachedTransform.localScale = scale;
		}
	}

	/// <summary>
	/// The length with the scale applied; setting it sets the length the scale is applied to.
	/// </summary>
	public float ChunkSize
	{
		get { return chunkSize * chunkScale; }
		set { chunkSize = value / chunkScale; }
	}

	public float HeightCorrection
	{
		get { return heightCorrection; }
		set { heightCorrection = value; }
	}

	public float DistanceToPutInPool
	{
		get { return distanceToPutInPool; }
	}

	public Vector3 StartPosition
	{
		get { return CachedTransform.position - Vector3.forward * ChunkSize * 0.5f; }
	}

	public Vector3 EndPosition
	{
		get { return CachedTransform.position + Vector3.forward * ChunkSize * 0.5f; }
	}

	public bool ShouldPlayCollectCoinsVoiceover
	{
		get { return shouldPlayCollectCoinsVoiceover; }
	}

	public bool UseOwnScaleMultiplier
	{
		get { return useOwnScaleMultiplier; }
	}

	public float ScaleMultiplier
	{
		get { return scaleMultiplier; }
	}

	public bool IsCustomCreated
	{
		get { return isCustomCreated; }
	}

	public DecorLocationType Location
	{
		get { return location; }
	}

	public void Pop()
	{
		gameObject.SetActive(true);
	}

	public void Push()
	{
		gameObject.SetActive(false);
		if (OnRemoveChunk != null)
		{
			OnRemoveChunk(this);
		}
	}
}

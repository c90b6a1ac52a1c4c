/*
 * Plays a list of epic title animations whose icon textures are streamed in on demand. Play sets
 * the animation speed, starts loading any missing icons, and runs a coroutine that waits until
 * every icon has a texture. The coroutine then activates and plays each entry in turn, with an
 * optional delay, and waits for all animations to end. Clean releases the textures and hides the
 * roots before the callback runs.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class EpicTitleInfo
{
	public Animation showAnimation;
	public tk2dSpriteFromTexture icon;
	public tk2dSpriteFromTexture iconHighlight;
	[ResourceLink(typeof(UnityEngine.Object))]
	public AssetLink iconLink;
	[ResourceLink(typeof(UnityEngine.Object))]
	public AssetLink iconHighlightLink;
	public GameObject root;
	public EpicTitleHighlightSplash epicTitleSplash;
}

public class GUIEpicTitlesSequence : GUIEpicSequence
{
	/// <summary>
	/// Stop jumps animations to 95% of their length instead of halting them, so their closing
	/// frames still play.
	/// </summary>
	private const float NORMALIZED_TIME_TO_STOP_ANIMATION = 0.95f;
	[SerializeField]
	private EpicTitleInfo[] sequence;
	[SerializeField]
	private float delay = 0;
	[SerializeField]
	private float animationSpeed = 1.0f;
	[Button]
	public string Button = "DebugPlay";
	
	private bool IsAllIconsPreloaded
	{
		get
		{
			foreach(EpicTitleInfo info in sequence)
			{
				if(info.icon.texture == null)
				{
					return false;
				}

				if(info.iconHighlight.texture == null)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	private bool IsAnimationPlaying
	{
		get
		{
			foreach(EpicTitleInfo info in sequence)
			{
				if(info.showAnimation.isPlaying)
				{
					return true;
				}
			}
			return false;
		}
	}

    public override void PreloadIcons()
    {
        foreach (EpicTitleInfo info in sequence)
        {
            if (info.icon.texture == null)
            {
                EpicTitleInfo ti = info;

                // The callback captures ti, so each load writes into its own entry. Once the
                // texture arrives, the sprite is rebuilt at one pixel per meter.
                TextureCache.LoadTextureAsync(TextureCache.PlatformPath(ti.iconLink.StreamingAssetPath), TextureDataSource.StreamingAssets, TextureFormat.RGBA32, false, texture =>
                {
                    ti.icon.texture = texture;
                    ti.icon.spriteCollectionSize.type = tk2dSpriteCollectionSize.Type.PixelsPerMeter;
                    ti.icon.spriteCollectionSize.pixelsPerMeter = 1.0f;
                    ti.icon.ForceBuild();
                });
            }
            if (info.iconHighlight.texture == null)
            {
                EpicTitleInfo ti = info;

                TextureCache.LoadTextureAsync(TextureCache.PlatformPath(ti.iconHighlightLink.StreamingAssetPath), TextureDataSource.StreamingAssets, TextureFormat.RGBA32, false, texture =>
                {
                    ti.iconHighlight.texture = texture;
                    ti.iconHighlight.spriteCollectionSize.type = tk2dSpriteCollectionSize.Type.PixelsPerMeter;
                    ti.iconHighlight.spriteCollectionSize.pixelsPerMeter = 1.0f;
                    ti.iconHighlight.ForceBuild();
                });
            }
        }
    }
	
	public override void Play(Action onFinished = null, bool forsePlay = false)
	{
		// Playback requires forsePlay to be true and the actor not to be fully collided. Otherwise
		// nothing happens and onFinished is never invoked.
		if(!Actor.Instance.isFullCollided && forsePlay)
		{
			foreach(EpicTitleInfo info in sequence)
			{
				foreach(AnimationState state in info.showAnimation)
				{
					state.speed = this.animationSpeed;
				}
			}

            PreloadIcons();
			StartCoroutine(PlayAnimation(onFinished, forsePlay));
		}
	}
	
	public override void Stop()
	{
		if (IsAnimationPlaying)
		{
		    foreach(EpicTitleInfo info in sequence)
			{
				// Only animations still before 0.95 are advanced. Each entry's splash sound is
				// stopped at once when it has an AudioID.
				if(info.showAnimation.isPlaying && info.showAnimation[info.showAnimation.clip.name].normalizedTime < NORMALIZED_TIME_TO_STOP_ANIMATION)
				{
					info.showAnimation[info.showAnimation.clip.name].normalizedTime = NORMALIZED_TIME_TO_STOP_ANIMATION;
				}
				if(!string.IsNullOrEmpty(info.epicTitleSplash.AudioID))
				{
					SoundsManager.Stop(info.epicTitleSplash.AudioID, 0f);
				}
			}
		}
	}
	
	public override void Clean()
	{
		foreach(EpicTitleInfo info in sequence)
		{
			info.icon.Clear();
			// Clearing the sprite and nulling its texture makes IsAllIconsPreloaded false again,
			// so the next Play loads the icons anew.
			info.icon.texture = null;
			TextureCache.UnloadTexture(info.iconLink.StreamingAssetPath);
			info.iconHighlight.Clear();
			info.iconHighlight.texture = null;
			TextureCache.UnloadTexture(info.iconHighlightLink.StreamingAssetPath);
			info.root.SetActive(false);
		}
	}
	
    public override void Run(bool ignoreGameState = false)
    {
        Play(() =>
        {
            GUIEpicSequence.CompleteTimer();
        },ignoreGameState);
    }
	
	private IEnumerator PlayAnimation(Action onFinished, bool forsePlay)
	{
		// If an icon never loads, this loop never ends and onFinished is not invoked.
		while(!IsAllIconsPreloaded){yield return null;}

        // forsePlay is always true here, because Play only starts the coroutine in that case.
        if (forsePlay)
        {
            foreach (EpicTitleInfo p in sequence)
            {
                p.root.SetActive(true);

                p.showAnimation.Play();
                if (delay > float.Epsilon)
                    yield return new WaitForSeconds(delay);
            }

            while (IsAnimationPlaying)
            {
                yield return null;
            }

        }

		Clean();

		if(onFinished != null)
		{
			onFinished();
		}
	}
}

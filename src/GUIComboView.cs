/*
 * Shows the combo counter during a run and drives it from multiplier-change events. Once the combo
 * reaches MIN_COMBO_VALUE the view appears in its minimal look, and later changes step it through
 * medium, pre-max and maximal scale and colours as the thresholds are crossed. Update makes the
 * view blink faster as MultiplierDecreasingProgress falls and copies that progress into a fill
 * image each frame. An Actor reset hides it, and the multiplier text is refreshed on every
 * multiplier change and whenever the game UI is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIComboView : MonoBehaviour
{
	/// <summary>
	/// A combo below this hides the view, so with the value 2 a combo of 1 is never displayed.
	/// </summary>
	public static int MIN_COMBO_VALUE = 2;
	private const string COMBO_X = "X";
	private bool isComboControlShown;
	[SerializeField]
	private UITweenPosition comboBounce;
	[SerializeField]
	private float BLINK_PERIOD_1 = 0.2f;
	[SerializeField]
	private float BLINK_PERIOD_2 = 0.05f;
	[SerializeField]
	private UITweenScale comboShow;
	[SerializeField]
	private UITweenRotation rotationAnimation;
	[SerializeField]
	private Text playerCombo;
	[SerializeField]
	private Text comboLabel;
	[SerializeField]
	private Text titleLabel;
	[SerializeField]
	private GameObject comboViewRoot;
	[SerializeField]
	private Transform sizeRoot;
	[SerializeField]
	private Image comboBackground;
	[SerializeField]
	private int mediumTreshold;
	[SerializeField]
	private int preMaxTreshold;
	[SerializeField]
	private int maximumTreshold;
	[SerializeField]
	private float minimalScale = 0.5f;
	[SerializeField]
	private float mediumScale = 0.75f;
	[SerializeField]
	private float preMaxScale = 0.9f;
	[SerializeField]
	private float maximumScale = 1f;
	[SerializeField]
	private Color minimalBackgroundColor;
	[SerializeField]
	private Color mediumBackgroundColor;
	[SerializeField]
	private Color preMaximumBackgroundColor;
	[SerializeField]
	private Color maximumBackgroundColor;
	[SerializeField]
	private Color minimalLabelColor;
	[SerializeField]
	private Color mediumLabelColor;
	[SerializeField]
	private Color preMaximumLabelColor;
	[SerializeField]
	private Color maximumLabelColor;
	[SerializeField]
	private Image comboProgress;
	private bool comboCachedState;
	private float currentTime;
	/// <summary>
	/// The backing flag, not comboViewRoot.activeSelf, records logical visibility, because Update
	/// toggles the root on and off to blink while the view stays shown.
	/// </summary>
	private bool IsComboControlShown
	{
		get
		{
			return this.isComboControlShown;
		}
		set
		{
			// The setter acts only on a real change, so assigning the same value again does not
			// restart the comboShow tween; showing plays it in reverse over 0.3s, hiding plays it
			// forward with zero duration.
			if (this.isComboControlShown != value)
			{
				this.isComboControlShown = value;
				if (value)
				{
					this.comboViewRoot.SetActive(true);
					this.comboShow.duration = 0.3f;
					this.comboShow.PlayReverse();
				}
				else
				{
					this.comboViewRoot.SetActive(false);
					this.comboShow.duration = 0f;
					this.comboShow.PlayForward();
				}
			}
		}
	}

	private void OnEnable()
	{
		MultiplierManager.OnCurrentMultiplierChanged += MultiplierManager_OnCurrentMultiplierChanged;
		GameUI.OnShown += GameUI_OnShown;
		Actor.ResetToStartEvent += Actor_ResetToStartEvent;
		this.GameUI_OnShown();
	}

	private void OnDisable()
	{
		MultiplierManager.OnCurrentMultiplierChanged -= MultiplierManager_OnCurrentMultiplierChanged;
		GameUI.OnShown -= GameUI_OnShown;
		Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
	}

	/// <summary>
	/// Blinking runs only while shown and the game is running: an "off" phase always lasts
	/// BLINK_PERIOD_2, and the "on" phase lasts BLINK_PERIOD_2 below 0.2 progress or BLINK_PERIOD_1
	/// below 0.5. With the defaults, progress 0.3 gives 0.2s on and 0.05s off, and progress 0.1
	/// gives 0.05s on and 0.05s off.
	/// </summary>
	private void Update()
	{
		if (this.IsComboControlShown && SingletonMonoBehaviour<GameStateMachine>.Instance.CurrentState == GameState.IsRunning)
		{
			if (!this.comboViewRoot.activeSelf)
			{
				this.currentTime += Time.deltaTime;
				if (this.currentTime >= this.BLINK_PERIOD_2)
				{
					this.comboViewRoot.SetActive(true);
					this.currentTime = 0f;
				}
			}
			else if (SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress < 0.2f)
			{
				this.currentTime += Time.deltaTime;
				if (this.currentTime >= this.BLINK_PERIOD_2)
				{
					this.comboViewRoot.SetActive(false);
					this.currentTime = 0f;
				}
			}
			else if (SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress < 0.5f)
			{
				this.currentTime += Time.deltaTime;
				if (this.currentTime >= this.BLINK_PERIOD_1)
				{
					this.comboViewRoot.SetActive(false);
					this.currentTime = 0f;
				}
			}
			else
			{
				// At 0.5 or above the view stays on, and the timer is cleared so the next blink
				// starts from a full period.
				this.currentTime = 0f;
			}
		}
		// The fill is written every frame, even while hidden or not running.
		this.comboProgress.fillAmount = SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress;
	}

	/// <summary>
	/// Returns the current size relative to the minimal one, e.g. 0.75 / 0.5 = 1.5 in the medium
	/// state and 1 / 0.5 = 2 at maximum; minimalScale must not be zero.
	/// </summary>
	public float ScaleForCurrentState()
	{
		return this.sizeRoot.localScale.x / this.minimalScale;
	}

	private void ShowComboByGameScreen()
	{
		if (this.comboCachedState)
		{
			this.comboCachedState = false;
			this.IsComboControlShown = true;
		}
	}

	private void HideComboByGameScreen()
	{
		if (!this.comboCachedState)
		{
			this.comboCachedState = this.IsComboControlShown;
		}
		this.IsComboControlShown = false;
	}

	private void GameUI_OnShown()
	{
		this.updatePlayerComboText();
	}

	private void MultiplierManager_OnCurrentMultiplierChanged()
	{
		// While the tutorial is active, visibility and tiers are left untouched, but the
		// multiplier text below is still refreshed.
		if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
		{
			int combo = SingletonMonoBehaviour<MultiplierManager>.Instance.Combo;
			if (combo < GUIComboView.MIN_COMBO_VALUE)
			{
				this.IsComboControlShown = false;
			}
			else
			{
				// comboLabel shows Combo, while playerCombo (updatePlayerComboText) shows
				// CurrentMultiplier; these are separate values.
				this.comboLabel.text = COMBO_X + combo;
				// The first show always starts in the minimal state whatever the combo, so a jump
				// from 1 to 10 appears minimal and tiers apply only from the next change.
				if (!this.IsComboControlShown)
				{
					this.rotationAnimation.enabled = false;
					this.rotationAnimation.PlayForward();
					this.SetMinimalState();
					this.IsComboControlShown = true;
				}
				else
				{
					// Thresholds are tested highest first, so reaching each tier requires
					// maximumTreshold >= preMaxTreshold >= mediumTreshold; below mediumTreshold
					// the state is kept and only the bounce plays.
					if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= this.maximumTreshold)
					{
						this.SetMaximalState();
					}
					else if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= this.preMaxTreshold)
					{
						this.SetPreMaximalState();
					}
					else if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= this.mediumTreshold)
					{
						this.rotationAnimation.PlayReverse();
						this.SetMediumState();
					}
					this.comboBounce.PlayForward();
				}
			}
		}
		this.updatePlayerComboText();
	}

	public void updatePlayerComboText()
	{
		int currentMultiplier = SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentMultiplier;
		this.playerCombo.text = COMBO_X + currentMultiplier;
	}

	private void SetMinimalState()
	{
		this.sizeRoot.localScale = Vector3.one * this.minimalScale;
		this.comboBackground.color = this.minimalBackgroundColor;
		// Title and combo labels always share one colour per state.
		this.comboLabel.color = (this.titleLabel.color = this.minimalLabelColor);
	}

	private void SetMediumState()
	{
		this.sizeRoot.localScale = Vector3.one * this.mediumScale;
		this.comboBackground.color = this.mediumBackgroundColor;
		this.comboLabel.color = (this.titleLabel.color = this.mediumLabelColor);
	}

	private void SetMaximalState()
	{
		this.sizeRoot.localScale = Vector3.one * this.maximumScale;
		this.comboBackground.color = this.maximumBackgroundColor;
		this.comboLabel.color = (this.titleLabel.color = this.maximumLabelColor);
	}

	private void SetPreMaximalState()
	{
		this.sizeRoot.localScale = Vector3.one * this.preMaxScale;
		this.comboBackground.color = this.preMaximumBackgroundColor;
		this.comboLabel.color = (this.titleLabel.color = this.preMaximumLabelColor);
	}

	/// <summary>
	/// Clears the cached state before hiding, so a new run starts with the view hidden.
	/// </summary>
	private void Actor_ResetToStartEvent()
	{
		this.comboCachedState = false;
		this.IsComboControlShown = false;
	}
}

using UnityEngine;

/// <summary>
/// A balance bar on the tk2d screens: a counter kept up to date by the subclass, and a "+" button that
/// opens its shop screen.
/// </summary>
public abstract class GUIStoreInfoBar : GUIControl
{
	[SerializeField]
	private DynamicCounter counter;
	[SerializeField]
	private tk2dUIItem addButton;
	[SerializeField]
	private UIScreens shopScreen;

	protected DynamicCounter Counter
	{
		get { return counter; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		addButton.OnClick += AddButtonClicked;
		CurrencyValueChanged();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		addButton.OnClick -= AddButtonClicked;
	}

	private void AddButtonClicked()
	{
		AddButtonAction();
		UIManager.Get(shopScreen).Open(true);
	}

	protected abstract void AddButtonAction();

	protected abstract void CurrencyValueChanged();
}

/*
 * Animates a numeric label toward a target value. SetValue either sets the target or jumps
 * straight to it. Each frame, Update moves the shown value by a fraction of the remaining gap, and
 * it updates the text and raises OnCounterValueChanged only when the whole-number part changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DynamicCounter : MonoBehaviour
{
    [SerializeField]
    Text counterLabel;

    float currentValue;
    float finalValue;

    [SerializeField]
    float filterValue = 0.1f;

    public Text CounterLabel
    {
        get
        {
            return counterLabel;
        }
    }

    public event Action OnCounterValueChanged;

    public void SetValue(float v, bool immediately = false)
    {
        if (immediately)
        {
            currentValue = finalValue = v;
            counterLabel.text = currentValue.ToString("F0");
        }
        else
        {
            finalValue = v;
        }
    }

	void Update()
	{
		if (Mathf.Abs(finalValue - currentValue) > float.Epsilon)
		{
			int value = Mathf.FloorToInt(currentValue);
			// The step is filterValue times the gap from the floored value, so with 0.1 and a move
			// from 0 to 100 the steps are 10, then 9, and so on. Min stops any overshoot, and a
			// lower target is reached in one frame.
			currentValue += filterValue * Mathf.Abs(finalValue - value);
			currentValue = Mathf.Min(currentValue, finalValue);
			if (value != Mathf.FloorToInt(currentValue))
			{
				counterLabel.text = currentValue.ToString("F0");
				if (OnCounterValueChanged != null)
					OnCounterValueChanged();
			}
		}
	}
}

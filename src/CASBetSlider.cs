/*
 * Wraps a UISlider so its normalized 0..1 position maps to a whole-number bet between minimum and
 * maximum, snapped down to a multiple of minimumIncrement. ValueChangedEvent receives the new
 * value and its change, and fires only when that snapped value differs.
 */
using UnityEngine;

public class CASBetSlider : MonoBehaviour 
{
	public delegate void ValueChangedFunc(float value, float delta);
	
	public ValueChangedFunc ValueChangedEvent;
	
	private UISlider _slider;
	private UISlider slider
	{
		get {
			if (_slider == null) {
				_slider = GetComponent<UISlider>();
			}
			return _slider;
		}
	}
	
	#region variables
	public float minimum { get; private set; }
	public float maximum { get; private set; }
	
	private float prevSliderValue;
	private float _minimumIncrement = 1.0f;
	public float minimumIncrement { 
		get { return _minimumIncrement; } 
		set {
			// Zero is replaced with 1 because CalcValue divides by the increment.
			if (value == 0.0f) value = 1.0f;
			_minimumIncrement = value;
		}
	}

	public float Value {
		get {
			return CalcValue(slider.sliderValue);
		}
		set {
			value  = (value - minimum) / (maximum - minimum);
			value = Mathf.Min(Mathf.Max(0.0f, value), 1.0f);
			slider.sliderValue = value;
			prevSliderValue = value;
		}
	}
	#endregion
	
	public void Start()
	{
		UISlicedSprite mySprite = GetComponentsInChildren<UISlicedSprite>(true)[0];

		slider.numberOfSteps = (int) mySprite.transform.localScale.y; 
	}

	public bool HasSingleValue()
	{
		return (minimum == maximum);
	}

	public void SetRange(float min, float max)
	{
		float oldValue = Value;
		
		minimum = Mathf.Min (min, max);
		maximum = Mathf.Max (min, max);
		
		// A new range always resets the bet to its lower bound.
		Value = minimum;

		if (oldValue != Value && ValueChangedEvent != null) {
			ValueChangedEvent(Value, Value - oldValue);
		}
	}

	public void OnSliderChange(float val)
	{
		float oldVal = CalcValue(prevSliderValue);
		float newVal = CalcValue(val);

		if (ValueChangedEvent != null && newVal != oldVal)
			ValueChangedEvent(newVal, newVal - oldVal);
		
		// Keeps the raw position so the next change is compared against the previous snapped
		// value.
		prevSliderValue = val;
	}
	
	private float CalcValue(float normalized)
	{
		// Example: range 10..110, increment 25 and position 0.53 give round(63) = 63, then
		// (int)(63/25)*25 = 50.
		float InRange = Mathf.Round(normalized * (maximum - minimum) + minimum);
		
		//round to nearest increment
		return (int)(InRange / minimumIncrement) * minimumIncrement;
	}
}

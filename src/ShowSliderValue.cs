/*
 * Shows a float as a rounded percentage in the attached Text, e.g. 0.456 becomes 46%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {

	public void UpdateLabel(float value)
	{
		
		Text sliderText = GetComponent<Text>();

		if(sliderText != null)
		{
			sliderText.text = Mathf.RoundToInt(value * 100) + "%";
		}
		
	}
}

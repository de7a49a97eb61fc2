/*
 * Binds one UI slider to one of three volume settings, chosen by SlideType. setSliders copies the
 * current setting into the slider, both at Start and when cs_MenuFunctions restores the option
 * defaults. change writes the slider value back.
 */
using UnityEngine;
using UnityEngine.UI;

public class cs_Slider : MonoBehaviour 
{
	public Slider thisSlider;
	public enum SliderType
	{
		Master,
		BGM,
		SFX
	}

	public SliderType SlideType;
	#region "On Awake & Start"
	void Start() 
	{
		setSliders();
	}
	#endregion

	#region "On Update"
	void Update() 
	{
	}
	#endregion

	#region "Public Functions"

	public void setSliders()
	{
		switch(SlideType)
		{
			case SliderType.Master:
					thisSlider.value = AudioListener.volume;
					break;

			case SliderType.BGM:
					thisSlider.value = cs_AudioManager.BGMVol;
					break;

			case SliderType.SFX:
					thisSlider.value = cs_AudioManager.SFXVol;
					break;
			default:
					break;
		}
	}

	public void change() 
	{
		switch(SlideType)
		{
			case SliderType.Master:
					// Master maps to AudioListener.volume, which scales all audio globally.
					AudioListener.volume = thisSlider.value;
					break;

			case SliderType.BGM:
					cs_AudioManager.BGMVol = thisSlider.value;
					// Music volume is pushed to the manager at once. The SFX case only stores the
					// value, and the Play calls read it later.
					cs_AudioManager.Instance.updateSound(thisSlider.value);
					break;

			case SliderType.SFX:
					cs_AudioManager.SFXVol = thisSlider.value;
					break;
			default:
					break;
		}
	}

	#endregion
}

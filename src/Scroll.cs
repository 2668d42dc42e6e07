/*
 * Wraps a parent Slider, passing value changes to the game script only while the parent canvas is
 * shown and holding the value at or above a floor set by numOfSteps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scroll : MonoBehaviour {
    Slider _slider;
    Canvas canvas;
    public GMscript gm;
    int min;
    // Use this for initialization
    void Start () {
        _slider = GetComponentInParent<Slider>();
        canvas = GetComponentInParent<Canvas>();
        // The canvas starts hidden, so value changes are ignored until show is called.
        hide();
	}

    public void OnValueChange()
    {
        if (gm == null)
            gm = Config.gmScript;
        if (canvas.enabled)
        {
            // min is a floor of its own, separate from the slider's minValue; e.g. after
            // numOfSteps(20, 100) a drag to 10 is pushed back to 20 and not reported.
            if (_slider.value < min)
                _slider.value = min;
            else
                gm.sliderChanged(_slider.value);
        }
    }

    public void plus1()
    {
        if (_slider.value < _slider.maxValue)
            _slider.value++;
    }

    public void minus1()
    {
        if (_slider.value > _slider.minValue)
            _slider.value--;
    }
    public void setVal(float val) { _slider.value = val; }
    public void hide() { canvas.enabled = false; }
    public void show() { canvas.enabled = true; }
    public void numOfSteps(int min, int max) { this.min = min; _slider.value = min; _slider.maxValue = max; }
    
}

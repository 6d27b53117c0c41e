/*
 * A Slider with select and update sound choices that stops the UISoundManager source on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class SoundUISlider : Slider
{
    [SeparatorAttribute("SoundUISlider", true)]
    [SerializeField] private ESoundUI sliderSelectSound;
    [SerializeField] private bool playUpdateSound;
    [SerializeField] private ESoundUI sliderUpdateSound;

    protected override void Awake()
    {
        base.Awake();
        
    }

    protected override void OnDestroy()
    {
        UISoundManager.instance.UISoundSource.Stop();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        
        
    }

    public void SetValuesWithoutNotify(float _value, float _min, float _max)
    {
        // Setting minValue or maxValue re-clamps the value and can raise onValueChanged, so the
        // listeners are parked behind an empty event meanwhile; e.g. value 50 with a new range 0
        // to 10 clamps to 10 unseen.
        SliderEvent listeners = onValueChanged;
        onValueChanged = new SliderEvent();
        minValue = _min;
        maxValue = _max;
        onValueChanged = listeners;
        SetValueWithoutNotify(_value);
    }
}

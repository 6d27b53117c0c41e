/*
 * Shakes a Transform by adding a temporary offset to its local position. Shake starts a coroutine
 * that updates the offset over time, LateUpdate applies it to a saved base position, and StopShake
 * or the end of the coroutine puts the Transform back at that base. All calls share one dictionary
 * entry, so a new call replaces any running shake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class TransformShakerModule : MonoBehaviour
{
    [Separator("Transform shake")]
    [SerializeField]
    private Transform shakeTransform;

    [SerializeField] [PositiveValueOnly] private float shakeScale;

    [SerializeField]
    private TransformShakerModuleParameter defaultShake;

    [SerializeField] [PositiveValueOnly] private float smoothEndLerp;
    
    private Vector3 baseShakePosition;
    
    private bool baseShakePositionIs;
    
    private bool isRunning;

    private Vector3 currentShake;

    private int shakeCount
    {
        get => 0;
        set {}
    }

    private int _sk;
    private Dictionary<string, Coroutine> shakeCoroutines;
    
    public void CallOnAwake()
    {
        // Falls back to this object's own Transform when none is assigned in the inspector.
        if(shakeTransform == null)
        {
            shakeTransform = transform;
        }
        
    }

    public void CallOnDisable()
    {
        
    }

    private void LateUpdate()
    {
        // Runs in LateUpdate so the offset is applied after other scripts have moved the Transform
        // in Update.
        if(!isRunning || shakeTransform == null) return;
        
        // The base position is captured on the first frame of a shake and kept until the shake
        // ends. Each frame the position is rebuilt from this base rather than moved again, so
        // offsets never pile up.
        if(!baseShakePositionIs)
        {

            baseShakePosition = shakeTransform.localPosition;
            baseShakePositionIs = true;
        }

        shakeTransform.localPosition = baseShakePosition + currentShake;
    }

    public void Shake(float _intensity)
    {
        if(shakeCoroutines == null)
        {
            shakeCoroutines = new Dictionary<string, Coroutine>();
        }

        // Every call uses the same key, so at most one shake coroutine runs at a time.
        string _id = "Shake";
        if (shakeCoroutines.ContainsKey(key: _id))
        {
            StopCoroutine(routine: shakeCoroutines[key: _id]);
            
            if(!baseShakePositionIs)
            {
                baseShakePosition = shakeTransform.localPosition;
                baseShakePositionIs = true;
            }
            // Keeps the offset from the interrupted shake so the new coroutine starts from where
            // the Transform actually is.
            currentShake = shakeTransform.localPosition - baseShakePosition;
        }

        if (!isRunning)
        {
            isRunning = true;
            
            shakeCount++;
        }
        shakeCoroutines[key: _id] = StartCoroutine(routine: ShakeCoroutine(_parameters: defaultShake, _intensity: _intensity, _id: _id));
    }

    IEnumerator WaitForDelay(int _timeInMili)
    {
        // Counts down in whole milliseconds of frame time. At 60 fps about 16 ms are removed per
        // frame, so the default delay of 1 ms lasts a single frame.
        while (_timeInMili > 0)
        {
            _timeInMili -= (int)(Time.deltaTime * 1000);
            yield return null;
        }
    }

    IEnumerator ShakeCoroutine(string _id, TransformShakerModuleParameter _parameters, float _intensity)
    {
        // The parameter object is a class, so this change is written back into the shared
        // defaultShake.
        if (_parameters.delayBeforeRepeat <= 0)
        {
            _parameters.delayBeforeRepeat = 1;
        }

        bool _stopShake = false;
        // One random direction is picked per shake and kept for its whole duration. The curves
        // then only change its strength over time.
        Vector3 _randomShakeVector = new Vector3(x: Random.Range(min: _parameters.horizontalRange.min, max: _parameters.horizontalRange.max)
                                                        , y: Random.Range(min: _parameters.verticalRange.min, max: _parameters.verticalRange.max)
                                                        , z: 0f);

        float _timer = 0f;
        
        // After the duration ends, the loop keeps running while the offset is still larger than
        // smoothEndLerp, easing it back toward zero.
        while ( (_timer < _parameters.duration &&  _stopShake == false ) || currentShake.magnitude > smoothEndLerp)
        {
            _timer += Time.deltaTime;
            if (_timer > _parameters.duration)
            {
                _stopShake = true;

                // Moves a fixed share of the remaining offset each frame. With smoothEndLerp 0.5
                // at 50 fps, t is 0.1, so each frame removes 10% of what is left.
                currentShake = Vector3.Lerp(a: currentShake, b: Vector3.zero, t: smoothEndLerp * Time.deltaTime *10);
            }
            else
            {
                // The random value in -1..1 is mapped to 0..1 before it is used to interpolate
                // within the range.
                currentShake = new Vector3(x: _parameters.horizontalMove.Evaluate(time: _timer / _parameters.duration) * _parameters.horizontalRange.Lerp(t: (_randomShakeVector.x + 1f) / 2f)
                    , y: _parameters.verticalMove.Evaluate(time: _timer / _parameters.duration) * _parameters.verticalRange.Lerp(t: (_randomShakeVector.y + 1f) / 2f)
                    , z: 0f) * _intensity * shakeScale;
            }
            yield return null;
        }

        yield return StartCoroutine(WaitForDelay(_timeInMili: _parameters.delayBeforeRepeat));

        if (shakeCoroutines.ContainsKey(key: _id))
        {
            shakeCoroutines.Remove(key: _id);
        }
        
        // The position is only restored once no other shake is registered.
        if (shakeCoroutines.Count == 0)
        {
            shakeCount--;
            isRunning = false;
            baseShakePositionIs = false;

            shakeTransform.localPosition = baseShakePosition;
        }
    }

    public void StopShake()
    {
        if (shakeCoroutines == null ||
            shakeCoroutines.Count == 0)
        {
            return;
        }

        foreach (Coroutine _item in shakeCoroutines.Values)
        {
            StopCoroutine(_item);
        }
        
        // The Transform is reset only if a base was captured. Otherwise the current position is
        // left as it is.
        if(isRunning || shakeTransform.transform.localPosition != baseShakePosition)
        {
            shakeCount--;
        }
        
        isRunning = false;
        
        shakeCoroutines.Clear();
        
        if(baseShakePositionIs)
        {
            shakeTransform.localPosition = baseShakePosition;
        }
        baseShakePositionIs = false;
    }
}

public class TransformShakerModuleParameter : RaldeTra
{
    public float duration;

    public AnimationCurve verticalMove;

    [MinMaxRange(-1, 1f)]
    public MinMaxRange verticalRange;

    public AnimationCurve horizontalMove;

    [MinMaxRange(-1, 1f)]
    public MinMaxRange horizontalRange;
    
    public int delayBeforeRepeat = 1;
}

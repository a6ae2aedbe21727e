/*
 * Holds one value and calls subscribers when it changes. Plain listeners get the new value; diff
 * listeners get the new and the old value. Every listener is filed under an owner object, so
 * RemoveAllListeners can unsubscribe all of an owner's callbacks at once. Adding a listener calls
 * it straight away with the current value, and Dispatch calls every listener again without any
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ValueObserver<T>
{
    private T _value;

    private Action<T> _onValueChange;

    private Action<T, T> _onDiffValueChange;

    /// <summary>
    /// This per-owner record runs in parallel with the multicast delegate, so an owner's callbacks
    /// can be found and unsubscribed later.
    /// </summary>
    private Dictionary<object, List<Action<T>>> _mapping = new Dictionary<object, List<Action<T>>>();

    private Dictionary<object, List<Action<T, T>>> _diffMapping = new Dictionary<object, List<Action<T, T>>>();

	public ValueObserver() {}

	public ValueObserver(T defaultValue)
    {
        _value = defaultValue;
    }

    public T Value
    {
        get { return _value; }
        set 
        {
            // A change from null to null is no change. The next test then catches null to
            // non-null, and Equals on the non-null old value covers every other case, including
            // non-null to null.
            if (_value == null && value == null) 
            {
                return;
            }

            if ((_value == null && value != null) || !_value.Equals(value))
            {
                // The old value is kept for the diff listeners. For example, going from 3 to 5
                // calls them with (5, 3).
                var oldValue = _value;
                _value = value;

                if (_onValueChange != null) 
                {
                    _onValueChange(_value);
                }

                if (_onDiffValueChange != null)
                {
                    _onDiffValueChange(_value, oldValue);
                }
            }
        }
    }

    public void Dispatch()
    {
        if (_onValueChange != null)
        {
            _onValueChange(_value);
        }

        if (_onDiffValueChange != null)
        {
            // Nothing has changed, so diff listeners get the current value as both the new and the
            // old value.
            _onDiffValueChange(_value, _value);
        }
    }

    public void AddListener(object target, Action<T> listener)
    {
        // The listener is called once right away, so a new subscriber starts from the current
        // value.
        listener(_value);
        _onValueChange += listener;

        // Adding the same listener twice stores and subscribes it twice, so it runs twice per
        // change, and each removal takes away one copy.
        if (_mapping.ContainsKey(target))
        {
            _mapping[target].Add(listener);
        }
        else
        {
            _mapping[target] = new List<Action<T>>(new Action<T>[] { listener });
        }
    }

    public void AddListener(object target, Action<T, T> listener)
    {
        listener(_value, _value);
        _onDiffValueChange += listener;

        if (_diffMapping.ContainsKey(target))
        {
            _diffMapping[target].Add(listener);
        }
        else
        {
            _diffMapping[target] = new List<Action<T, T>>(new Action<T, T>[] { listener });
        }
    }

    public void RemoveListener(object target, Action<T> listener)
    {
        // A listener has to be removed under the same owner it was added with; otherwise nothing
        // happens.
        if (_mapping.ContainsKey(target) && _mapping[target].Contains(listener))
        {
            _mapping[target].Remove(listener);
            _onValueChange -= listener;
        }
    }

    public void RemoveListener(object target, Action<T, T> listener)
    {
        if (_diffMapping.ContainsKey(target) && _diffMapping[target].Contains(listener))
        {
            _diffMapping[target].Remove(listener);
            _onDiffValueChange -= listener;
        }
    }

    public void RemoveAllListeners(object target)
    {
        if (_mapping.ContainsKey(target))
        {
            foreach (var listener in _mapping[target])
            {
                _onValueChange -= listener;
            }

            _mapping.Remove(target);
        }

        if (_diffMapping.ContainsKey(target))
        {
            foreach (var listener in _diffMapping[target])
            {
                _onDiffValueChange -= listener;
            }

            _diffMapping.Remove(target);
        }
    }
}

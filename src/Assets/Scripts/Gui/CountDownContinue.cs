/*
 * Counts a TextMesh down from 10 to 0, one step each time more than a second has built up, and
 * reports through getFinish once it reaches 0; reset restarts it from 10.
 */
using UnityEngine;

public class CountDownContinue : MonoBehaviour {
    private const float cNumberTime = 1.0f;

    [SerializeField]
    private TextMesh _text;

    private float _timer;

    private int _count;

    private bool _active = true;

	void Start () {
        reset();
	}

	void Update () {
        if (_active)
        {
            _timer += Time.deltaTime;

            if (_timer > cNumberTime)
            {
                // Zeroing rather than subtracting drops the overshoot, so each step lasts at least
                // one second.
                _timer = 0.0f;
                _count--;
                _text.text = _count.ToString();
                if (_count == 0)
                {
                    _active = false;
                }
            }
        }
        else
        {
        }
	}

    public void reset()
    {
        _timer = 0.0f;
        _active = true;
        _count = 10;
        _text.text = _count.ToString();
    }

    public bool getFinish()
    {
        return !_active;
    }
}

/*
 * Runs a timed start sequence in one-second slots: a background slot, then 3, 2, 1 and go, each
 * shown through a CountDownNumber fade, after which the whole object switches itself off. Nothing
 * runs until reset sets the active flag and zeroes the timer.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
    private const float cNumberTime = 1.0f;

    [SerializeField]
    private CountDownNumber _bg;

    [SerializeField]
    private CountDownNumber _1;

    [SerializeField]
    private CountDownNumber _2;

    [SerializeField]
    private CountDownNumber _3;

    [SerializeField]
    private CountDownNumber _go;

    private float _timer;

    private bool _active;

	void Start () {
	
	}

	void Update () {
        if (_active)
        {
            _timer += Time.deltaTime;

            // The slot is picked from elapsed time; at 2.5 s the third branch shows _2 and hides
            // _3. Between 5 and 6 s no branch matches, which leaves time for go's fade before the
            // object deactivates after 6 s.
            if (_timer < cNumberTime)
            {
                _bg.setActive();
            }
            else if (_timer < cNumberTime * 2)
            {
                _3.setActive();
                _go.setDesactive();
            }
            else if (_timer < cNumberTime * 3)
            {
                _2.setActive();
                _3.setDesactive();
            }
            else if (_timer < cNumberTime * 4)
            {
                _1.setActive();
                _2.setDesactive();
            }
            else if (_timer < cNumberTime * 5)
            {
                _go.setActive();
                _1.setDesactive();
            }
            else if (_timer > cNumberTime * 6)
            {
                gameObject.SetActive(false);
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
        _1.reset();
        _2.reset();
        _3.reset();
        _go.reset();
    }
}

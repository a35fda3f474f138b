/*
 * Fades its renderer's material alpha from 1 to 0 over about one second once activated, then
 * resets itself to invisible and inactive; Awake takes the starting state from the serialized
 * Active flag.
 */
using UnityEngine;

public class CountDownNumber : MonoBehaviour {

    private bool _active;

    private float _alpha;

    [SerializeField]
    private bool Active;

    void Awake()
    {
        _active = Active;
        _alpha = Active ? 1.0f : 0.0f;
    }

	void Start () {
	
	}

	void Update () {
        if (_active)
        {
            Color color = gameObject.renderer.material.color;
            color.a = _alpha;
            gameObject.renderer.material.color = color;

            _alpha -= Time.deltaTime;
            if (_alpha < 0.0f)
            {
                reset();
            }
        }
	}

    public void setActive()
    {
        // Only an inactive number restarts, so a caller that repeats setActive every frame does
        // not keep pushing the fade back to full opacity.
        if (!_active)
        {
            _active = true;
            _alpha = 1.0f;
        }
    }

    public void setDesactive()
    {
        if (_active)
        {
            reset();
        }
    }

    public void reset()
    {
        _alpha = 0.0f;
        Color color = gameObject.renderer.material.color;
        color.a = _alpha;
        gameObject.renderer.material.color = color;
        _active = false;
    }
}

/*
 * Spawns particle lines from StartPoint toward random EndPoint targets while rendering is on,
 * which StartRender or the M key turns on and EndRender turns off. Update emits one line every 0.3
 * seconds and picks a new random prefab every 15 seconds.
 */
using UnityEngine;

public class SpawnLineIngame : MonoBehaviour
{
    public GameObject[] LineParticle;
    public Transform StartPoint;
    public GameObject[] EndPoint;

    private GameObject _linePrefab;

    private bool _isRender = false;
    private float _timer = 0;
    private float _timerChangeLine = 0;

    private int _indexPrefab = 0;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_isRender)
        {
            _timer += Time.deltaTime;
            _timerChangeLine += Time.deltaTime;
            if (_timer >= 0.3f)
            {
                // Resetting to 0 drops any overshoot, so at 60 fps a line spawns about every 18
                // frames.
                _timer = 0;
                var indexEnd = UnityEngine.Random.Range(0, EndPoint.Length);
                if (_timerChangeLine >= 15)
                {
                    _timerChangeLine = 0;
                    // Integer Range excludes 9, giving 0 to 8, so LineParticle needs at least nine
                    // prefabs; the first 15 seconds always use index 0.
                    _indexPrefab = UnityEngine.Random.Range(0, 9);
                }

                var line = (GameObject)Instantiate(LineParticle[_indexPrefab], StartPoint.position, Quaternion.identity);
                if (line != null)
                {
                    // Every prefab must carry an EffectSettings component.
                    line.GetComponent<EffectSettings>().Target = EndPoint[indexEnd];
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            StartRender();
        }

    }
    public void StartRender()
    {
        _isRender = true;
    }

    public void EndRender()
    {
        // Both timers restart, but the chosen prefab is kept for the next StartRender.
        _isRender = false;
        _timer = 0;
        _timerChangeLine = 0;
    }
}

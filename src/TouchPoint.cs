using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using static UnityEngine.GraphicsBuffer;
using UnityEngine.UI;

public class TouchPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // The check passes only with exactly one touch, not two or more.
        if (Input.touchCount == 1)
        {
        }
    }
}

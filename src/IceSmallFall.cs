/*
 * SendFall with a bool destroys the object at once, whatever the argument. SendFall without
 * arguments makes Update sink it 10 units per second.
 */
using UnityEngine;

public class IceSmallFall : MonoBehaviour {

    public void SendFall(bool destroy)
    {
        Destroy(gameObject);
    }
    bool _fall;
    public void SendFall()
    {
        _fall = true;
    }
    void Update()
    {
        if (_fall)
        {
            transform.Translate(0, -10 * Time.deltaTime, 0);
        }
    }
}

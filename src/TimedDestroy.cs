/*
 * Destroys its object after timeOut seconds from wake, optionally detaching its children first so
 * they survive; ApplyTime restarts the countdown with a new delay.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour
{
    public float timeOut = 30.0f;
    public bool detachChildren = false;

    void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public void ApplyTime(float time)    
    {
        if (IsInvoking("DestroyNow")) CancelInvoke("DestroyNow");

        timeOut = time;
        Invoke("DestroyNow", timeOut);
    }

    void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }

        // Objects with a PhotonView go through PhotonNetwork.Destroy; all others are destroyed
        // locally.
        PhotonView pv = gameObject.GetComponent<PhotonView>();
        if (pv)
        {
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

}

/*
 * Base ad source: ShowAds does nothing and IsReady returns false unless overridden.
 */
using UnityEngine;


public class AdsCamping : MonoBehaviour {
    protected virtual void Start()
    {
        
    }

    public virtual void ShowAds(bool nonSkipable)
    {
        
    }

    public virtual bool IsReady()
    {
        return false;
    }
}

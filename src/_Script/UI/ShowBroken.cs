/*
 * Flashes screen cracks and blood on a hit and then fades them out; it also toggles a bleeding
 * particle effect for ongoing damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowBroken : MonoBehaviour
{
	public const float Hide_Time=1;

    public UISprite[] broken;
    public UISprite[] blood;
    public Particle2D particle2D;

    /// <summary>
    /// Each enable starts with every overlay invisible.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0;i < broken.Length; i++)
        {
            broken[i].alpha = 0;
        }
        for (int i = 0;i < blood.Length;i++)
        {
            blood[i].alpha = 0;
        }
    }

    public void ShowInstantDamage(int damageLevel)
    {
        for (int i = 0;i < broken.Length;i++)
        {
            broken[i].alpha = 1;
        }
        // Clamped so that at least one and at most all blood sprites show: 0 becomes 1, and 5 with
        // three sprites becomes 3.
        damageLevel = Mathf.Clamp(damageLevel , 1 , blood.Length);
        for (int i = 0;i < damageLevel;i++)
        {
            blood[i].alpha = 0.5f;
        }
        // Restarting the coroutine means the fade begins Hide_Time after the latest hit.
        StopCoroutine("Hide");
        StartCoroutine("Hide");
	}

    private IEnumerator Hide()
    {
    	// Waits Hide_Time seconds, then fades every overlay to zero over another Hide_Time.
    	yield return Yielder.GetWaitForSeconds(Hide_Time);
    	for(int i = 0;i < broken.Length;i++)
    	{
    		TweenAlpha.Begin(broken[i].gameObject,Hide_Time , 0);
    	}
    	for(int i = 0;i < blood.Length;i++)
    	{
    		TweenAlpha.Begin(blood[i].gameObject,Hide_Time , 0);
    	}
    }  

    public void ShowConstantDamage()
    {
        particle2D.enabled = true;
    }

    public void StopShowBleeding()
    {
        if (particle2D.enabled)
        {
            particle2D.enabled = false;
        }
    }
   
}

/*
 * Loops a UITexture through the sprites textures, one every spritesTimeGap seconds, starting when
 * it wakes.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
    public float spritesTimeGap = 0.1f;
    private int spritesNum = 6;
    public Texture[] sprites;
    private UITexture uiTexture;
    private int currentShowingIdx;
    private float nextChangeTime;

    void Awake()
    {
        uiTexture = GetComponent<UITexture>();
        // The array length replaces the default count, so every texture is used.
        spritesNum = sprites.Length;
        StartShow();
    }
	
    public void StartShow()
    {
        currentShowingIdx = 0;
        nextChangeTime = Time.time + spritesTimeGap;
        uiTexture.mainTexture = sprites[currentShowingIdx];
        uiTexture.enabled = true;
        enabled = true;
    }

    public void StopShow()
    {
        enabled = false;
        uiTexture.enabled = false;
    }

    public void LateUpdate()
    {
        // Advances at most one step per frame and wraps to 0 after the last texture; for example,
        // index 5 of 6 goes to 0.
        if (Time.time > nextChangeTime)
        {
            nextChangeTime = Time.time + spritesTimeGap;
            currentShowingIdx = (currentShowingIdx + 1) % spritesNum;
            uiTexture.mainTexture = sprites[currentShowingIdx];
        }
    }
}

/*
 * Cycles a material's main texture through the texture array, one step every 0.65 seconds, using a
 * coroutine that restarts itself.
 */
using System.Collections;
using UnityEngine;

public class AudienceController : MonoBehaviour
{
    public Texture[] mAudienceTextures;

    public Material mAudienceMaterial;

    int currentAudienceIndex;

    WaitForSeconds mAudienceWait = new WaitForSeconds(0.65f);

    void Start()
    {
        currentAudienceIndex = 0;

        StartCoroutine(showAudienceEffect());
    }

    private IEnumerator showAudienceEffect()
    {
        // The index wraps by modulo, so with three textures it runs 1, 2, 0, 1 and the first
        // texture shown is index 1.
        currentAudienceIndex = ++currentAudienceIndex % mAudienceTextures.Length;

        mAudienceMaterial.mainTexture = mAudienceTextures[currentAudienceIndex];

        yield return mAudienceWait;

        StartCoroutine(showAudienceEffect());
    }

}

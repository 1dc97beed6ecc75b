/*
 * Gives the chosen material slot a random main texture and a random emission texture at start.
 */
using UnityEngine;

public class RandomClothes : MonoBehaviour
{
    public int matInd;
    public Texture[] textures;

    void Start()
    {
        // The materials getter returns instance copies, so characters that share the material keep
        // their own look.
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_MainTex",textures[Random.Range(0,textures.Length)]);
        // Picked separately from the main texture, so the two textures may differ.
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_EmissionMap",textures[Random.Range(0,textures.Length)]);
    }

}

/*
 * Applies the saved character texture to the child renderer, looked up by texture name. If the
 * saved name is unknown, it uses the current model's "_skin_0" texture and saves that name. Two
 * textures with the same name make Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureSelector : MonoBehaviour
{
    // Texture provided from inspector
    public Texture[] textures;

    Dictionary<string, Texture> modelTextures = new Dictionary<string, Texture>();

    void Awake()
    {
        for (int i = 0; i < textures.Length; i++)
        {
            modelTextures.Add(textures[i].name, textures[i]);
        }

        string customTexture = PlayerPrefsManager.GetCharacterTexture();
        if (modelTextures.ContainsKey(customTexture))
        {
            GetComponentInChildren<Renderer>().material.mainTexture = modelTextures[customTexture];
        }
        else
        {
            GetComponentInChildren<Renderer>().material.mainTexture = modelTextures[PlayerPrefsManager.GetCharacterModel() + "_skin_0"];
            PlayerPrefsManager.SetCharacterTexture(PlayerPrefsManager.GetCharacterModel() + "_skin_0");
        }

    }
}

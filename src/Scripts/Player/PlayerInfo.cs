/*
 * Holds names for the player's look: the texture folder, the model's part names, and the shader
 * names for normal, passable and wing display.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class PlayerInfo
{
    public string texturePath = "Player/fbm/";
    public string sunglasses = "gir01_sunglasses";
    public string face = "girl01_face";
    public string head = "girl01_head";
    public string leg = "girl01_leg";
    public string shoe = "girl01_shoe";
    public string normalShader = "Unlit/Texture";
    public string passableShader = "Transparent/Diffuse";
    public string wingShader = "Custom/Unlit-transparent-inside";

    public virtual string GetTexture()
    {
        return null;
    }
}

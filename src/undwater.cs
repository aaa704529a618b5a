/*
 * Runs each frame the attached camera renders through a material's shader with a full-screen blit,
 * in the editor as well as in play mode.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class undwater : MonoBehaviour
{
    public Material _Mat;
 
    public enum OverlayBlendMode
    {
        Additive,
        ScreenBlend,
        Multiply,
        Overlay,
        AlphaBlend
    }
 
    public OverlayBlendMode blendMode = OverlayBlendMode.Overlay;
  
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Blit binds source as the material's _MainTex and draws the shaded result into
        // destination.
        Graphics.Blit(source, destination, _Mat);
    }
}

// Replacement for the engine's standard image-effect scripts: the effect's material, and the distortion
// routine that hands the angle, centre and radius to that material before it blits the image through it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Material material;
}

public static class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("angle", angle);
		material.SetVector("center", center);
		material.SetVector("radius", radius);
		Graphics.Blit(source, destination, material);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state of the composition flow: the base part and its images, the material textures and the
/// merge result, handed from the selection screens to the merge scene.
/// </summary>
public class CompositionData : MonoBehaviour {

	/// <summary>
	/// Name of the ImageHolder that keeps this visit's downloaded part images.
	/// </summary>
	public string imageHolderName;

	public PartsItemData basePartsData;

	public Sprite basePartsSprite;

	public Texture basePartsTexture;

	public List<Texture> sozaiPartsTextureList;

	public compositionApi._getCompositionResponseBody executeCompositionResult;
}

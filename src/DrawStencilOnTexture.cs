using UnityEngine;

/// <summary>
/// Stamps brushTexture onto a copy of mainTexture wherever the mouse touches.
/// </summary>
public class DrawStencilOnTexture : MonoBehaviour {
	
	public Texture2D mainTexture;
	public Texture2D brushTexture;
	private Texture2D copyTexture;

	// Use this for initialization
	void Start () {
		//Set the main texture to a copy of the mainTexture property
		copyTexture = new Texture2D(mainTexture.width, mainTexture.height);
		copyTexture.SetPixels32(mainTexture.GetPixels32());
		renderer.material.SetTexture("_MainTex", copyTexture);
		copyTexture.Apply();
	}
	
	// Update is called once per frame
	void Update () {

		// read input mouse
		if (Input.GetMouseButton(0)) 
		{
			// Data to setup in RaycastHit from Raycast call
			RaycastHit hit;
			// Create Ray from Mouse position in screen to world
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// get the hit point
			if (Physics.Raycast (ray, out hit)) {
				
				var renderer = hit.collider.renderer;
				var meshCollider = hit.collider as MeshCollider;
				
				if (renderer == null || renderer.sharedMaterial == null || renderer.sharedMaterial.mainTexture == null || meshCollider == null)
					return;
				
				//Get the texture coordinate and multiply it by the textures width
				
				Vector2 pixelUV = hit.textureCoord;
				
				pixelUV.x *= copyTexture.width;
				pixelUV.y *= copyTexture.height;
				
				AddToStencil (copyTexture, brushTexture, pixelUV, 256);
			}
		}
	}

	private void AddToStencil(Texture2D stencil, Texture2D brush, Vector2 brushPosition, int brushSizePixels)
	{
		// cache current height & width of the stencil
		int stencilWidth = stencil.width;
		int stencilHeight = stencil.height;

		// create a temporary render target copy of the stencil (because we can't manipulate the stencil directly)
		RenderTexture temporaryStencilRenderTexture = RenderTexture.GetTemporary(stencilWidth, stencilHeight, 0, RenderTextureFormat.ARGB32);

		// now copy the actual stencil into the render target
		Graphics.Blit(stencil, temporaryStencilRenderTexture);

		// and set our render target to be the stencil that we are (well, that we were) "editing"
		RenderTexture.active = temporaryStencilRenderTexture;

		// now draw the brush into the temporary render target, in its pixels from the bottom-left
		GL.PushMatrix();
		GL.LoadPixelMatrix(0, stencilWidth, 0, stencilHeight);
		float brushSizePixelsHalf = brushSizePixels / 2f;
		// The brush rect is centred on the touch point; a size of 256 places it 128 pixels either
		// side.
		Graphics.DrawTexture(new Rect(brushPosition.x - brushSizePixelsHalf, brushPosition.y - brushSizePixelsHalf, brushSizePixels, brushSizePixels), brush);
		GL.PopMatrix();

		// REMEMBER THAT (0,0) IS BOTTOM-LEFT - remember, (0,0) is not the top-left - it's the bottom-left.

		// read all the data from the render target back to the stencil texture 
		//(i.e., overwrites the original stencil with a new version which contains the addition of the brush stroke)
		stencil.ReadPixels(new Rect(0, 0, stencilWidth, stencilHeight), 0, 0, true);

		// apply the updated stencil texture
		stencil.Apply();

		// setting the original render target (back to the default main window)
		RenderTexture.active = null;

		// do some cleanup (release the temporary texture that we were using for the composition)
		RenderTexture.ReleaseTemporary(temporaryStencilRenderTexture);
	}
}

using UnityEngine;

/// <summary>
/// Erases an opaque alpha mask around the touch point to reveal a copy of mainTexture.
/// </summary>
public class DrawOnTexture : MonoBehaviour {
	
	public Texture2D mainTexture;
	private Texture2D copyTexture;
	private Texture2D alphaTexture;
	private Color32[] colorArray;

	// Use this for initialization
	void Awake () {
		alphaTexture = new Texture2D(mainTexture.width, mainTexture.height);
		// Alpha starts fully opaque black so nothing shows until erased.
		renderer.material.SetTexture("_Alpha", alphaTexture);
		
		//Set all the alpha values to 100% opaque
		colorArray = alphaTexture.GetPixels32();
		Color32 c32 = new Color32 (0, 0, 0, 255);
		for(int i = 0; i < colorArray.Length; i++) {
			colorArray [i] = c32;
		}
		
		//Apply the alpha values to the texture
		alphaTexture.SetPixels32(colorArray);
		alphaTexture.Apply();
		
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
				
				// A radius of 256 gives a brush of 256 pixels across, reaching 128 pixels from the
				// touch point.
				DrawPixel (pixelUV, 256);
			}
		}
	}
	
	public void DrawPixel(Vector2 pixel, float radius) {
		//The radius is the brush radius in pixels 
		int r = (int)radius / 2;
		
		int tU = (int)pixel.x;
		int tY = (int)pixel.y;
		
		for(int u = -r; u <= r; u++) {
			for(int y = -r; y <= r; y++) {
				float yo = Mathf.Sqrt((u * u) + (y * y));
				
				float disolve = yo/radius * 2;
				
				float newAlpha = 1f - disolve;
				// Pixels outside the circle are left alone.
				if (newAlpha > 0) {
					//Calculate pixel position
					int newU = tU + u;
					int newY = tY + y;
					
					//Lower the current pixel's alpha value towards zero opacity
					Color newColor = alphaTexture.GetPixel(newU, newY);
					newColor.a -= newAlpha;
					alphaTexture.SetPixel(newU, newY, newColor);
				}
			}
		}
		//Apply the alphaTextures changes to the texture
		alphaTexture.Apply();	
	}
}

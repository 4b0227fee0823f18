using UnityEngine;

/// <summary>
/// Same cleaning and progress logic as CleanTheMoon but with a fixed size texture and no win check.
/// </summary>
public class DisolveTexture : MonoBehaviour {
	
	public UISlider Progress;
	
	private Texture2D texture;
	private bool[] fillTable;
	private int removable;
	private int removed;
	private int cleanStep;
	public int textureWidth = 32;
	public int textureHeight = 32;
	private int startingCleanStep = 3;
	
	void Start () {
		//Create a new texture of textureWidth x textureHeight pixels
		texture = new Texture2D (textureWidth,textureHeight);

		//Set the texture to the shader graph
		renderer.material.SetTexture ( "_SliceGuide", texture);
		
		
		//make the texture white
		for(int y = 0; y < texture.height; ++y)
		{
			for(int x = 0; x < texture.width; ++x)
			{
				texture.SetPixel (x, y, Color.white);
			}
		}
		texture.Apply();
		
		removable = textureWidth*textureHeight;
		removed = removable;
		fillTable = new bool[removable];
		for( int i=0; i<removable; i++)
		{
			fillTable[i] = false;
		}
		// Lower difficulty gives a larger step, so the progress bar empties after fewer cleaned
		// cells.
		cleanStep = startingCleanStep + GameManager.GetMaxDifficulty() - GameManager.GetDifficulty();

	}
	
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
				
				pixelUV.x = Mathf.Min(pixelUV.x * texture.width, texture.width - 1);
				pixelUV.y = Mathf.Min(pixelUV.y * texture.height, texture.height - 1);

				texture.SetPixel ((int)pixelUV.x, (int)pixelUV.y, Color.black);
				
				// fill testing
				texture.Apply ();
				int id = (int)pixelUV.y * texture.width + (int)pixelUV.x;
				if( !fillTable[id] )
				{
					fillTable[id] = true;
					removed-=cleanStep;
					Progress.value = (float)removed / removable;
				}
			}
		}
	}
}

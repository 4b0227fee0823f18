/*
 * Connects NGUI sliders and a popup list to the shader properties of this renderer's shared
 * material. Each On…Change handler reads UIProgressBar.current.value (0 to 1 from the widget that
 * fired), scales it to a property range and writes it with SetFloat. OnShaderChange swaps the
 * shader and applies a named preset. The presets write slider values, not material properties, so
 * their settings reach the material through the sliders' change handlers.
 */
using UnityEngine;

public class LavaLampEditor : MonoBehaviour
{
	public UISlider Speed;
	public UISlider HPos;
	public UISlider VPos;
	public UISlider HBands;
	public UISlider VBands;
	public UISlider DBands;
	public UISlider Arms;
	public UISlider Lines;
	public UISlider Rings;
	public UISlider Overall;
	public UISlider Red;
	public UISlider green;
	public UISlider blue;
	
	public UISlider RedFusion;
	public UISlider greenFusion;
	public UISlider blueFusion;
	
	private Material mMat;
	
	/// <summary>
	/// Fetched lazily from sharedMaterial, so every change applies to every renderer that uses this
	/// material.
	/// </summary>
	public Material cachedMaterial { get {	
		if(mMat == null) mMat = renderer.sharedMaterial;
		return mMat; }
	}
	
	public void SwitchSoundVolume() {
		GameManager.SwitchSoundVolume();
	}
		
	/// <summary>
	/// The expression simplifies to min + value*(max - min), a linear map from 0..1 onto min..max.
	/// For example, 0.6 gives -2 + 0.6*4 = 0.4.
	/// </summary>
	public void OnSpeedChange ()	{
		float min = -2;
		float max = 2;	
		float actualSpeedValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_Speed", actualSpeedValue);
	}
	
	public void OnHPosChange ()	{
		cachedMaterial.SetFloat("_XPosition", UIProgressBar.current.value);
	}
	
	public void OnVPosChange ()	{
		cachedMaterial.SetFloat("_YPosition", UIProgressBar.current.value);
	}
	
	/// <summary>
	/// Uses the same linear map over -16..16, so the slider's midpoint 0.5 gives 0 bands.
	/// </summary>
	public void OnHBandsChange ()	{
		float min = -16;
		float max = 16;
		float actualHBandsValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);		
		cachedMaterial.SetFloat("_numHorBands", actualHBandsValue);
	}
		
	public void OnVBandsChange ()	{
		float min = -16;
		float max = 16;
		float actualVBandsValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_numVertBands", actualVBandsValue);
	}
	
	public void OnDBandsChange ()	{
		float min = -16;
		float max = 16;
		float actualDBandsValue = 	((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_numDiagBands", actualDBandsValue);
	}
	
	/// <summary>
	/// Arms, lines and rings use -32..32. For example, 0.578125 gives -32 + 0.578125*64 = 5.
	/// </summary>
	public void OnArmsChange ()	{
		float min = -32;
		float max = 32;
		float actualArmsValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_numArms", actualArmsValue);
	}
	
	public void OnLinesChange ()	{
		float min = -32;
		float max = 32;
		float actualLinesValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_numLines", actualLinesValue);
	}
	
	public void OnRingsChange ()	{
		float min = -32;
		float max = 32;
		float actualRingsValue = ((UIProgressBar.current.value-0.5f)*(max - min) + (max - min)*0.5f + min);
		cachedMaterial.SetFloat("_numRings", actualRingsValue);
	}
	
	/// <summary>
	/// Scaled by 64 alone, so the value ranges from 0 to 64.
	/// </summary>
	public void OnOverallChange ()	{
		float actualOverallValue = UIProgressBar.current.value*64;
		cachedMaterial.SetFloat("_overall", actualOverallValue);
	}
	
	/// <summary>
	/// Each colour channel ranges from 0 to 2; 0.5 gives 1.0.
	/// </summary>
	public void OnRedChange ()	{
		float actualRedValue = UIProgressBar.current.value*2.0f;
		cachedMaterial.SetFloat("_red", actualRedValue);
	}
	
	public void OnGreenChange ()	{
		float actualGreenValue = UIProgressBar.current.value*2.0f;
		cachedMaterial.SetFloat("_green", actualGreenValue);
	}
	
	public void OnBlueChange ()	{
		float actualBlueValue = UIProgressBar.current.value*2.0f;
		cachedMaterial.SetFloat("_blue", actualBlueValue);
	}
	
	/// <summary>
	/// Each fusion value ranges from 0 to 6; 0.5 gives 3.0.
	/// </summary>
	public void OnRedFusionChange ()	{
		float actualRedFusionValue = UIProgressBar.current.value*6.0f;
		cachedMaterial.SetFloat("_redFusion", actualRedFusionValue);
	}

	public void OnGreenFusionChange ()	{
		float actualGreenFusionValue = UIProgressBar.current.value*6.0f;
		cachedMaterial.SetFloat("_greenFusion", actualGreenFusionValue);
	}

	public void OnBlueFusionChange ()	{
		float actualBlueFusionValue = UIProgressBar.current.value*6.0f;
		cachedMaterial.SetFloat("_blueFusion", actualBlueFusionValue);
	}
	
	public void OnShaderChange ()	{
		string shaderName		= UIPopupList.current.value;
		// Shader.Find matches the exact name under "ARM/Plasma/", while the preset switch below
		// ignores case.
		Shader shader 			= Shader.Find("ARM/Plasma/"+shaderName);
			
		// A name with no matching case leaves the sliders as they are.
		switch(shaderName.ToLower()) {
			case "lavalamp":
				PresetLavalamp();
				break;

			case "lemniscate":
				PresetLemniscate();
				break;
				
			case "mandelbulb":
				PresetMandelbulb();
				break;		
				
			case "lavatunnel":
				audio.Play();
				PresetLavatunnel();
				break;
				
			case "groovy":
				PresetGroovy();
				break;
				
			case "tunnel of love":
				PresetTunnelOfLove();
				break;
		}
			
		// If no shader is found under that name, the material keeps its current shader, although a
		// preset may already have been applied.
		if(shader != null) {
			cachedMaterial.shader	= shader;
		}
	}
	
	public void OnExit() {
		GameManager.LoadMainScreen();
	}
		
	/// <summary>
	/// Positions 0.5 and bands 0.5 map to 0. Arms, lines and rings map to 5, speed to 0.4, red to
	/// 1.0 and red fusion to 3.0.
	/// </summary>
	private void PresetLavalamp() {			
		Speed.value = 0.6f;
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.5f;
		VBands.value = 0.5f;
		DBands.value = 0.5f;		
		Arms.value = 0.578125f;
		Lines.value = 0.578125f;
		Rings.value = 0.578125f;
		
		Overall.value = 0.0f;
		Red.value 	= 0.5f;
		RedFusion.value 	= 0.5f;
		
		green.value = 0.375f;
		greenFusion.value 	= 0.25f; 
		
		blue.value = 0.125f;
		blueFusion.value 	= 0.75f;	
	}
	
	private void PresetLemniscate() {
		Speed.value = 0.6f;	
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.7f;
		VBands.value = 0.4f;		
		DBands.value = 0.6f;	
		Arms.value = 0.45f;
		Lines.value = 0.75f;
		Rings.value = 0.3f;	

		Overall.value = 0.8f;
		Red.value 	= 0.19f;
		RedFusion.value 	= 0.21f;
		
		green.value = 0.57f;
		greenFusion.value 	= 0.27f; 
		
		blue.value = 0.6f;
		blueFusion.value 	= 0.61f;
		
	}
	
	
	private void PresetMandelbulb() {
		Speed.value = 0.422f;	
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.5f;
		VBands.value = 0.5f;		
		DBands.value = 0.5f;	
		Arms.value = 0.42f;
		Lines.value = 0.86f;
		Rings.value = 0.39f;	
		
		Overall.value = 0.22f;
		Red.value 	= 0.35f;
		RedFusion.value 	= 0.3f;
		
		green.value = 0.21f;
		greenFusion.value 	= 0.27f; 
		
		blue.value = 0.48f;
		blueFusion.value 	= 0.48f;
	}


	/// <summary>
	/// Speed 0.75 maps to 1.0, and arms 0.3125 map to -12.
	/// </summary>
	private void PresetLavatunnel() {
		Speed.value = 0.75f;	
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.35f;
		VBands.value = 0.45f;		
		DBands.value = 0.54f;	
		Arms.value = 0.3125f;
		Lines.value = 0.125f;
		Rings.value = 0.125f;
		
		Overall.value = 0.1f;
		Red.value 	= 0.4f;
		RedFusion.value 	= 0.24f;
		
		green.value = 0.12f;
		greenFusion.value 	= 0.5f; 
		
		blue.value = 0.05f;
		blueFusion.value 	= 0.72f;
	}
	
	/// <summary>
	/// Overall and red are at their maximums (64 and 2), and diagonal bands at 16.
	/// </summary>
	private void PresetGroovy() {
		Speed.value = 0.85f;	
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.5f;
		VBands.value = 0.35f;		
		DBands.value = 1f;	
		Arms.value = 0.54f;
		Lines.value = 0.75f;
		Rings.value = 0.6875f;
		
		Overall.value = 1f;
		Red.value 	= 1f;
		RedFusion.value 	= 0.2f;
		
		green.value = 0.33f;
		greenFusion.value 	= 0.0f; 
		
		blue.value = 0.66f;
		blueFusion.value 	= 0.2f;
	}
	
	
	
	/// <summary>
	/// All three colours are at 0 and all three fusions at 3.0. Arms map to about 5, lines to 2 and
	/// rings to about -19.
	/// </summary>
	private void PresetTunnelOfLove() {
		Speed.value = 0.55f;	
		HPos.value = 0.5f;
		VPos.value = 0.5f;
		HBands.value = 0.65f;
		VBands.value = 0.54f;		
		DBands.value = 0.75f;	
		Arms.value = 0.57812f;
		Lines.value = 0.53125f;
		Rings.value = 0.20312f;
		
		Overall.value = 0.4f;
		Red.value 	= 0f;
		RedFusion.value 	= 0.5f;
		
		green.value = 0f;
		greenFusion.value 	= 0.5f; 
		
		blue.value = 0f;
		blueFusion.value 	= 0.5f;
		
	}
}

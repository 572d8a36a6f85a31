/*
 * Image effect that tints the rendered frame with per-channel curves, blending a day-start set and
 * a day-end set by currentDayTime. UpdateParameters bakes the blended curves into a 256 by 1
 * lookup texture and blends the color multiplier. OnRenderImage passes both to the material and
 * blits through it, baking on the first rendered frame and again whenever inspector values change.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode()]
public class WeatherColorCorrection : PostEffectsBase
{
	[Range(0, 1)]
    public float currentDayTime;
	public float currentColorMultiply;

    [System.Serializable]
    public class WeatherTimeInfo
	{
		public AnimationCurve redChannel = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		public AnimationCurve blueChannel = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		public AnimationCurve greenChannel = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

		[Range(0, 2)]
		public float colorMultiply = 1f;
	}
	public WeatherTimeInfo dayStartInfo = new WeatherTimeInfo();
	public WeatherTimeInfo dayEndInfo = new WeatherTimeInfo();

	public Shader simpleColorCorrectionCurvesShader;
	
	private Material ccMaterial;	
	private Texture2D rgbChannelTex;
	
	private bool updateTexturesOnStartup = true;

	void Start ()
	{
		base.Start ();
		updateTexturesOnStartup = true;
	}

	/// <summary>
	/// Creates the material and lookup texture when first needed and reuses them afterwards. It
	/// returns false when effects are unsupported, in which case OnRenderImage copies the frame
	/// unchanged.
	/// </summary>
	public override bool CheckResources ()
	{
		CheckSupport (false);
		
		ccMaterial = CheckShaderAndCreateMaterial(simpleColorCorrectionCurvesShader, ccMaterial);

		if (!rgbChannelTex)
			rgbChannelTex = new Texture2D(256, 1, TextureFormat.ARGB32, false, true);
		
		rgbChannelTex.hideFlags = HideFlags.DontSave;
		
		rgbChannelTex.wrapMode = TextureWrapMode.Clamp;

		if (!isSupported)
			ReportAutoDisable ();
		return isSupported;
	}

	void OnValidate ()
	{
		UpdateParameters();
	}

	void Awake () { }

	public void UpdateParameters() 
	{
		CheckResources(); // textures might not be created if we're tweaking UI while disabled
		
		if(dayStartInfo != null && dayEndInfo != null)
		{
			// Steps of 1/255 give one sample per texel. At currentDayTime 0.5, a start curve value
			// of 0.2 and an end value of 0.6 produce 0.4 for that pixel.
			for (float j = 0.0f; j <= 1.0f; j += 1.0f/255.0f)
			{
				Color color = new Color(Mathf.Lerp(dayStartInfo.redChannel.Evaluate(j), dayEndInfo.redChannel.Evaluate(j), currentDayTime), Mathf.Lerp(dayStartInfo.greenChannel.Evaluate(j), dayEndInfo.greenChannel.Evaluate(j), currentDayTime),
                                                         Mathf.Lerp(dayStartInfo.blueChannel.Evaluate(j), dayEndInfo.blueChannel.Evaluate(j), currentDayTime));
				float  rCh = Mathf.Clamp(color.r, 0.0f, 1.0f);
				float  gCh = Mathf.Clamp(color.g, 0.0f, 1.0f);
				float  bCh = Mathf.Clamp(color.b, 0.0f, 1.0f);
				rgbChannelTex.SetPixel(Mathf.FloorToInt(j*255.0f), 0, new Color(rCh, gCh, bCh) );
			}
			rgbChannelTex.Apply();

            // The multiplier, set in the inspector range 0 to 2, is blended the same way: a start
            // of 1 and an end of 0.5 at time 0.5 give 0.75.
            currentColorMultiply = Mathf.Lerp(dayStartInfo.colorMultiply, dayEndInfo.colorMultiply, currentDayTime);
		}
	}

	void UpdateTextures ()
	{
		UpdateParameters();
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (CheckResources()==false)
		{
			Graphics.Blit (source, destination);
			return;
		}
		
		if (updateTexturesOnStartup) 
		{
			UpdateParameters();
			updateTexturesOnStartup = false;
		}

		RenderTexture renderTarget2Use = destination;

		ccMaterial.SetTexture ("_RgbTex", rgbChannelTex);
        ccMaterial.SetFloat("_MultiplyColor", currentColorMultiply);

		Graphics.Blit (source, renderTarget2Use, ccMaterial);
	}
}

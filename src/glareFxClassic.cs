/*
 * Adds a glare and halo effect to the camera image, running in edit mode as well. OnRenderImage
 * gives the glare material clamped settings and the original frame, shrinks the frame into a
 * quarter-size temporary texture and blurs it blurIteration times. It then draws the result
 * through the glare material into the destination. Materials are built lazily from the assigned
 * shaders and destroyed in OnDisable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class glareFxClassic : MonoBehaviour
{
    public Texture2D lensDirt;

    public Shader shader;
    private Material rbMaterial;
    
    public float intensity = 5.0f;
    public float threshold = 0.5f;
    public int blurIteration = 2;
    public float haloIntensity = 1.0f;

    public Shader blurShader;
    private Material m_BlurMaterial;
    public Shader compositeShader;
    private Material m_CompositeMaterial;

    Material GetMaterial()
    {
        if (rbMaterial == null)
        {
            rbMaterial = new Material(shader);
            // HideAndDontSave keeps the material out of the hierarchy, scene saves and automatic
            // unloading, so it must be destroyed by hand, as OnDisable does.
            rbMaterial.hideFlags = HideFlags.HideAndDontSave;
        }
        return rbMaterial;
    }

    protected Material blurMaterial
    {
        get
        {
            if (m_BlurMaterial == null)
            {
                m_BlurMaterial = new Material(blurShader);
                m_BlurMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_BlurMaterial;
        }
    }

    protected Material compositeMaterial
    {
        get
        {
            if (m_CompositeMaterial == null)
            {
                m_CompositeMaterial = new Material(compositeShader);
                m_CompositeMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_CompositeMaterial;
        }
    }

    /// <summary>
    /// Destroys the glare, blur and composite materials; their getters create them again on next access.
    /// </summary>
    protected void OnDisable()
    {
        if (rbMaterial)
        {
            DestroyImmediate(rbMaterial);
        }
        if (m_CompositeMaterial)
        {
            DestroyImmediate(m_CompositeMaterial);
        }
        if (m_BlurMaterial)
        {
            DestroyImmediate(m_BlurMaterial);
        }
    }

    void Start()
    {
        if (shader == null)
        {
            Debug.LogError("No glare shader assigned!", this);
            // Both checks run, so each missing shader is logged; a disabled component gets no
            // OnRenderImage calls.
            enabled = false;
        }
        if (blurShader == null)
        {
            Debug.LogError("No blur shader assigned!", this);
            enabled = false;
        }
    }

    public void FourTapCone(RenderTexture source, RenderTexture dest)
    {
        // The blur material samples four diagonal taps at ±0.75 from each point.
        float off = 0.75F;
        Graphics.BlitMultiTap(source, dest, blurMaterial,
                              new Vector2(-off, -off),
                              new Vector2(-off, off),
                              new Vector2(off, off),
                              new Vector2(off, -off)
        );
    }

    /// <summary>
    /// Same taps as FourTapCone at ±1; the size reduction comes from the smaller destination
    /// texture.
    /// </summary>
    void DownSample4x(RenderTexture source, RenderTexture dest)
    {
        float off = 1.0f;
        Graphics.BlitMultiTap(source, dest, blurMaterial,
                              new Vector2(-off, -off),
                              new Vector2(-off, off),
                              new Vector2(off, off),
                              new Vector2(off, -off)
        );
    }

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {

        // Clamping writes back into the fields, so out-of-range inspector values stay corrected:
        // intensity 12 becomes 10 and threshold -0.2 becomes 0.
        threshold = Mathf.Clamp01(threshold);
        intensity = Mathf.Clamp(intensity, 0.0f, 10.0f);
        haloIntensity = Mathf.Clamp(haloIntensity, 0.0f, 10.0f);

        // Parameters are set every frame because source holds a new frame each time.
        GetMaterial().SetFloat("_int", intensity);
        GetMaterial().SetTexture("_OrgTex", source);
        GetMaterial().SetTexture("_lensDirt", lensDirt);
        GetMaterial().SetFloat("_threshold", threshold);
        GetMaterial().SetFloat("_haloint", haloIntensity);


        // Integer division: a 1920 by 1080 source gives a 480 by 270 halo, with no depth buffer.
        RenderTexture halo = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
        DownSample4x(source, halo); 

        // Each pass blurs the halo buffer into a new one, as a texture can't be read and written
        // at once; zero or negative blurIteration skips blurring.
        for (int i = 0; i < blurIteration; i++)
        {
            RenderTexture blurred = RenderTexture.GetTemporary(halo.width, halo.height, 0);
            FourTapCone(halo, blurred);
            RenderTexture.ReleaseTemporary(halo);
            halo = blurred;
        }

        // Halo is the main texture here while the original frame comes in as _OrgTex; only the
        // temporary halo is released afterwards, not source or dest.
        Graphics.Blit(halo, dest, GetMaterial());
        RenderTexture.ReleaseTemporary(halo);
        
    }
}

/*
 * Switches the scene's look by a 1-based preset index. It picks the skybox material and the far
 * lightmap texture from the two arrays and, for presets 1 to 5, sets linear fog and ambient light.
 */
using UnityEngine;

public class SkyboxControl :MonoBehaviour{
	public Material[] SkyboxMaterials;
	public Texture2D[] LightmapMaterials;
	private int Index = 0;
	
	public void setSkybox(int nIndex){
		Index = nIndex;
		// Only the skybox array is checked. nIndex 1 reads element 0 of both arrays, so each array
		// needs at least nIndex entries and the scene needs at least one lightmap.
		if(SkyboxMaterials.Length < 1)return;
		
		RenderSettings.skybox = SkyboxMaterials[Index -1 ];

        // Single mode uses only the far lightmap. The array is read, edited and assigned back so
        // that Unity picks up the change.
        LightmapSettings.lightmapsMode = LightmapsMode.Single;
        LightmapData[] datas = LightmapSettings.lightmaps;
        datas[0].lightmapFar = LightmapMaterials[Index -1 ];
        LightmapSettings.lightmaps = datas;

		// Indices above 5 change the skybox and lightmap but leave fog and ambient light as they
		// were.
		if(nIndex == 1){  		           
            RenderSettings.fogColor = Color256(141,141,141,255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.001f;
            RenderSettings.fogStartDistance = 0.0f;
            RenderSettings.fogEndDistance = 300.0f;
            RenderSettings.ambientLight = Color256(134,164,151,255);
        }else if(nIndex == 2){
            RenderSettings.fogColor = Color256(11,43,110,255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogStartDistance = 20;
            RenderSettings.fogEndDistance = 40;
            RenderSettings.ambientLight = Color256(137,195,165,255);
		}else if(nIndex == 3){
            RenderSettings.fogColor = Color256(2,9,44,255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogStartDistance = 60.0f;
            RenderSettings.fogEndDistance = 200.0f;
            RenderSettings.ambientLight = Color256(36,48,67,255);
        }else if(nIndex == 4){
            RenderSettings.fogColor = Color256(25,150,167,255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.05f;
            RenderSettings.fogStartDistance = 10.0f;
            RenderSettings.fogEndDistance = 180.0f;
            RenderSettings.ambientLight = Color256(94,160,183,255);
        }else if(nIndex == 5){
            RenderSettings.fogColor = Color256(131,121,131,255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.05f;
            RenderSettings.fogStartDistance = 60.0f;
            RenderSettings.fogEndDistance = 150.0f;
            RenderSettings.ambientLight = Color256(163,146,166,255);
        }
	}
	
    /// <summary>
    /// Converts 0–255 channels to Unity's 0–1 range; for example, 141 gives about 0.553.
    /// </summary>
    private Color Color256(int rr, int gg, int bb, int aa) {
        return new Color(rr / 255f, gg / 255f, bb / 255f, aa / 255f);
    }
}

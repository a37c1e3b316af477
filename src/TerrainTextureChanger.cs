/*
 * Applies the environment picked by EnvSelected. It sets the matching skybox and replaces the
 * terrain data's three splat textures with those of the same-index Enviroments entry.
 */
using UnityEngine;

public class TerrainTextureChanger : MonoBehaviour {

	public Material[] skybox;
	public TerrainData terraindata;
	public Terrain terrain;
	public Enviroments[] availbleEnviroments;


	// Use this for initialization
	void Start () {
		RenderSettings.skybox=skybox[PlayerPrefs.GetInt("EnvSelected")];
		CreateTerrain ();
	}

	public void CreateTerrain()
	{
		// Exactly three layers are built, so each environment entry needs at least three textures.
		// Each one tiles every 10 by 10 units.
		SplatPrototype[] splatPrototypes=new SplatPrototype[3];

		for(int i=0;i<3;i++)
		{
			splatPrototypes[i]=new SplatPrototype();
			splatPrototypes[i].texture=availbleEnviroments[PlayerPrefs.GetInt("EnvSelected")].TerrainTextures[i];
			splatPrototypes[i].tileSize=new Vector2(10,10);

		}

		terraindata.splatPrototypes=splatPrototypes;

	}

	[System.Serializable]
	public class Enviroments
	{
		public Texture2D[] TerrainTextures;

	}
}

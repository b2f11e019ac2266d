/*
 * Samples the active terrain's splat map at a world position. GetTextureMix turns x and z into one
 * alphamap cell and copies that cell's weight for each texture. GetMainTexture then scans those
 * weights for the largest one.
 */
using UnityEngine;

[System.Serializable]
public class TerrainSurface
{
	// Terrain Paint
	// returns an array containing the relative mix of textures
	// on the main terrain at this world position.

	// The number of values in the array will equal the number
	// of textures added to the terrain.
	
	public static float[] GetTextureMix (Vector3 worldPos)
	{         
		Terrain ter = Terrain.activeTerrain;
		TerrainData terrainData = ter.terrainData;
		Vector3 terPosition = ter.transform.position;
         // calculate which splat map cell the worldPos falls within (ignoring y)
         int mapX = Mathf.Clamp((int)(((worldPos.x - terPosition.x) / terrainData.size.x) * terrainData.alphamapWidth), 0, terrainData.alphamapWidth - 1);
         int mapZ = Mathf.Clamp((int)(((worldPos.z - terPosition.z) / terrainData.size.z) * terrainData.alphamapHeight), 0, terrainData.alphamapHeight - 1); 
 
         // get the splat data for this cell as a 1x1xN 3d array (where N = number of textures)
         float[,,] splatmapData = terrainData.GetAlphamaps (mapX, mapZ, 1, 1); 
 
         // extract the 3D array data to a 1D array:
         float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];
         for (int n = 0; n < cellMix.Length; n++)
         {
             cellMix[n] = splatmapData[0, 0, n];
         }
         return cellMix;
	}
	
	//gets the index of the dominate texture at given world position
	public static int GetMainTexture (Vector3 worldPos)
	{
		float[] mix = GetTextureMix(worldPos);
		
		// Because the search starts at zero with index 0, a cell whose weights are all zero
		// returns texture 0, and the strict > keeps the first index on a tie.
		float maxMix = 0;
		int maxIndex = 0;
		
		// loop through each mix value and find the maximum
		for(int n=0; n < mix.Length; ++n)
		{
			if (mix[n] > maxMix)
			{
				maxIndex = n;
				maxMix = mix[n];
			}
		}
		
		return maxIndex;
	}
}

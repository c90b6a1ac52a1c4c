/*
 * Reskins a map node's stone and grass renderers for a node type, using the type's position in
 * types to pick materials from the two parallel material lists.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class MapNodeAnimatedChange:MonoBehaviour
{
		[SerializeField]
		private List<NodeTypes> types;
		
		[SerializeField]
		private List<Material> meshMaterial; // stone material

		[SerializeField]
		private List<Material> bladesMaterial; //grass material
		
		
		[SerializeField]
		private List<Renderer> meshes; // stone object
		
		[SerializeField]
		private List<Renderer> blades; // grass object

		#region public

		public void UpdateMats(NodeTypes nodetype)
		{
		    int typeIndex = GetMaterialIndex(nodetype);
			//swap meshes materials
			foreach( Renderer render in meshes)
			{
				// sharedMaterial assigns the material asset without creating a per-renderer copy.
				render.GetComponent<Renderer>().sharedMaterial = meshMaterial[typeIndex];
			}
			//swap grass materials
			foreach( Renderer render in blades)
			{
				render.GetComponent<Renderer>().sharedMaterial = bladesMaterial[typeIndex];
			}
		}
		#endregion

		#region private

		private int  GetMaterialIndex(NodeTypes type)
		{
			for (int i = 0; i < types.Count; i++) 
			{
				if (types[i] == type)
					return i;
			}
			// A type not in the list falls back to the first materials.
			return 0;
		}
		#endregion
}

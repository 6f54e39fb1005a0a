/*
 * Holds per-atlas configuration on the object carrying a UIAtlas, and builds resource file names
 * and paths for a given resolution from the atlas name and the stored location. The name falls
 * back to RefAtlasName, which is the atlas's name or the game object's name when no UIAtlas is
 * found.
 */
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace NGUI.AtlasGenerator {
	/// <summary>
	/// Configuration for  atlas, that we are operating with
	/// </summary>
	
	[RequireComponent( typeof(UIAtlas) )]
	public class AtlasProperties : MonoBehaviour {
		private const string ResourcesDir = "Assets/Resources";
		private const string DefaultAtlasLocation  = "GUI";
		private const string DefaultSourcesLocation  = "Assets/UIAssets/Textures";
		private const char PostfixDelimiter = '_';

		[SerializeField] private string _atlasName;
		[SerializeField] private string _atlasLocation;		//resource that should contain final atlas
		[SerializeField] private string _sourcesLocation;		//required to build atlas

		public string AtlasName
		{
			get { return _atlasName.IsNotBlank() ? _atlasName : RefAtlasName; }
			// Assigning the same value as RefAtlasName stores an empty string instead of a copy of
			// that name.
			set { _atlasName = value != RefAtlasName ? value : string.Empty; }
		}
		

		private UIAtlas _refAtlas;
		
		public UIAtlas RefAtlas
		{
			get { return _refAtlas ?? (_refAtlas = GetComponent<UIAtlas>()); }
		}

		public string RefAtlasName { get { return RefAtlas ? RefAtlas.name : ( gameObject.name ); } }
		
		public string AtlasResourceLocation
		{
			get { return _atlasLocation; }
			set { _atlasLocation = value; }
		}

		public string AtlasResourceFile( string resolution  )
		{
			// With AtlasName "Main" and resolution "hd", the file name is "Main_HD".
			return AtlasName + PostfixDelimiter + resolution.ToUpper();
		}

		public string AtlasResourcePath( string resolution )
		{
			// The path joins AtlasResourceLocation with that file name, so with location "GUI" it
			// leads to the "Main_HD" file under it.
			return PathUtils.Combine( AtlasResourceLocation, AtlasResourceFile( resolution ));
		}
	}
}

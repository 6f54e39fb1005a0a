/*
 * Keeps a list of named atlas entries in a ScriptableObject asset and loads it lazily from
 * Resources on first access to Instance; Atlases yields each entry's properties in list order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Entry = NGUI.AtlasGenerator.AtlasList.Entry;

namespace NGUI.AtlasGenerator
{
	public class AtlasList : ScriptableObject
	{
		public const string FileName = "AtlasList";

		[SerializeField] public List<Entry> Entries = new List<Entry>();

		public IEnumerable<AtlasProperties> Atlases
		{
			get { return Entries.Select(x => x.Props); }
		}

		private static AtlasList _instance;

		public static AtlasList Instance
		{
			// A failed load leaves null in the cache, so each later access calls Load again and
			// logs the error again.
			get { return _instance ?? (_instance = Load()); }
		}

		private static AtlasList Load()
		{
		    AtlasList result = Resources.Load(FileName, typeof(AtlasList)) as AtlasList;
		    if (result == null)
		    {
		        Debug.LogError("Can't load atlas list from resource '" + FileName + "'");
		    }
			return result;
		}
		
		[System.Serializable]
		public class Entry
		{
			public AtlasProperties Props;
			public string Name;
			public string Path;
		}
	}
}

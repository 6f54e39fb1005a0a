/*
 * Defines the JSON-friendly shapes of saved state and the PlayerPrefs read helpers. The color and
 * vector structs copy components into plain fields, UniqueId names a saved object, and
 * FullObjectState pairs an id with a key/value state. Groups hold items by integer key, and
 * SceneState and PanelState share a base carrying the format number and groups. LoadScene
 * separates "nothing saved" (true with null) from "unreadable or wrong format" (false), and
 * LoadScenes combines the per-scene results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.State
{
    public struct SerializedColorRGB
    {
        public float r, g, b;
        public SerializedColorRGB(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
        }

        /// <summary>
        /// Alpha is not stored; Unity's three-argument Color constructor sets it to 1.
        /// </summary>
        public Color ToColor()
        {
            return new Color(r, g, b);
        }
    }

    public struct SerializedVector3
    {
        public float x;
        public float y;
        public float z;

        public SerializedVector3(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }
        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }
    }
    [Serializable]
    public struct UniqueId
	{
		public string Name; //debug info
		public string Guid; //Universally unique identifier
        public bool Extra;

	    public override bool Equals(object obj)
	    {
		    return obj is UniqueId && Equals((UniqueId) obj);
	    }

	    /// <summary>
	    /// Value equality over all three fields, using ordinal string comparison for Name and Guid.
	    /// </summary>
	    public bool Equals(UniqueId other)
	    {
		    return Name == other.Name && Guid == other.Guid && Extra == other.Extra;
	    }
    
	    public override int GetHashCode()
	    {
		    return base.GetHashCode();
	    }

	    public override string ToString()
	    {
		    return "Name: " + Name + " Guid: " + Guid + " Extra: " + Extra;
	    }

	    /// <summary>
	    /// Routes to the field-wise Equals, so two separately built ids with equal fields compare
	    /// equal.
	    /// </summary>
	    public static bool operator ==(UniqueId lhs, UniqueId rhs)
	    {
		    return lhs.Equals(rhs);
	    }

	    public static bool operator !=(UniqueId lhs, UniqueId rhs)
	    {
		    return !lhs.Equals(rhs);
	    }
    }

    public class FullObjectState
    {
        public UniqueId UniqueId;
        public ObjectState State;
    }

    /// <summary>
    /// Maps state keys to arbitrary values; embedded type names let those values round-trip through
    /// JSON.
    /// </summary>
    public class ObjectState : Dictionary<string, object>
    {

    }

    // To divide movable item in different collection by sub category
    public class GroupState
    {
        public string GroupId;
        public string GroupName;
        public Dictionary<int, FullObjectState> Items = new Dictionary<int, FullObjectState>();
    }

    public class SceneStateBase
    {
        public int Format;
        public List<GroupState> GroupStates = new List<GroupState>();

        public SceneStateBase(int format)
        {
            Format = format;
        }
        /// <summary>
        /// Removes and returns the first match, so each stored group can be consumed once; returns
        /// null when there is none. PopGroupByName below works the same way on names.
        /// </summary>
        public GroupState PopGroupById(string groupId)
        {
            var result = GroupStates.FirstOrDefault(g => g.GroupId == groupId);
            if (result != null)
            {
                GroupStates.Remove(result);
            }
            return result;
        }
        public GroupState PopGroupByName(string name)
        {
            var result = GroupStates.FirstOrDefault(g => g.GroupName == name);
            if (result != null)
            {
                GroupStates.Remove(result);
            }
            return result;
        }
    }
    public class SceneState : SceneStateBase
    {
        public SerializedVector3 ScrollPosition;
        public List<FullObjectState> ObjectStates = new List<FullObjectState>();

        public SceneState(int format) : base(format)
        {

        }
    }

    public class PanelState : SceneStateBase
    {
        public Dictionary<string, string> Characters = new Dictionary<string, string>();

        public event Action<string> OnCharacterSceneChangedCallback;

        public PanelState(int format) : base(format)
        {
        }

        public void OnCharacterSceneChanged(string charName)
        {
            if (OnCharacterSceneChangedCallback != null)
            {
                OnCharacterSceneChangedCallback(charName);
            }
        }
    }

    public static class PlayerPrefsStateSerializerHelper
    {
        // On load from scene stateJson is string location, returns decoded State from JSON
        public static bool LoadScene<T>(string sceneName, out T sceneStateOut) where T : SceneStateBase
        {
			// Cleared first so every failure path hands back null.
			sceneStateOut = null;
            var stateJson = PlayerPrefs.GetString(SceneKey(sceneName), string.Empty);
            if (string.IsNullOrEmpty(stateJson))
            {
                // Nothing saved is not an error: this returns true with a null state.
                return true;
            }

            T sceneState;
            try
            {
                sceneState = JsonUtils.GetObjectFromJson<T>(stateJson, TypeNameHandling.All, new DictionaryFriendlyContractResolver());
            }
            catch (Exception e)
            {
                Debug.LogWarning("Can't parse saved state. Doing nothing");
                Debug.LogException(e);
                return false;
            }

            // A null result or another format number, such as 26 against 27, counts as failure.
            if (sceneState == null || sceneState.Format != PlayerPrefsStateSerializer.SaveFormat)
            {
                return false;
            }
			sceneStateOut = sceneState;
            return true;
        }

        /// <summary>
        /// Scenes without a save are simply left out of the result, but the first unreadable one
        /// aborts the whole load with null.
        /// </summary>
        public static Dictionary<string, SceneState> LoadScenes(List<string> allScenes)
        {
            var result = new Dictionary<string, SceneState>();
            foreach (var scene in allScenes)
            {
                SceneState sceneState;
                var status = LoadScene(scene, out sceneState);
                if (!status)
                {
                    return null;
                }
                if (sceneState != null)
                {
                    result.Add(scene, sceneState);
                }
            }
            return result;
        }

        /// <summary>
        /// Prefixes the name, so a scene named Level1 is stored under "State_Level1".
        /// </summary>
        public static string SceneKey(string sceneName)
        {
            return PlayerPrefsStateSerializer.StateKey + "_" + sceneName;
        }
    }
}

/*
 * Finds a Unity GameObject from a string path.
 */
namespace UnityDI.Finders
{
	using UnityEngine;

	public interface IGameObjectFinder
	{
		GameObject Find(string path);
	}
}

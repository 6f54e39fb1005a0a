#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace DRARITEC.Unity.ObjectPool
{
	public interface IPoolManager
	{
		/// <summary>
		/// parent defaults to null and activate to true when they are omitted.
		/// </summary>
		PoolObject Pop( GameObject original, Vector3 localPosition, Transform parent=null, bool activate=true);       // создает или достает нужный объект
		PoolObject Pop(GameObject original);
		PoolObject Pop(GameObject original, bool activate);
		/// <summary>
		/// moveToHeap defaults to true, and moveToScrapyardLocation defaults to false.
		/// </summary>
		void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false);  // если игровой объект норм пуля, то отсылает его погулять, иначе просто деактивирует
		void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false); // отсылает пулю на перепихон
		/// <summary>
		/// destroyObjectsInHeap defaults to false when it is omitted.
		/// </summary>
		void Clear(bool destroyObjectsInHeap=false);
		bool IsObjectRegistered(GameObject original);
		void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
		/// <summary>
		/// The async variant yields through an IEnumerator and takes the same defaults as
		/// PreloadStacks.
		/// </summary>
		IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
	}
}

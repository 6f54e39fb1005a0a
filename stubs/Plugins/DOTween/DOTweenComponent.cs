// Stands in for DOTween (DG.Tweening): the hidden object that advances the running tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;

        private readonly List<Tweener> _tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (_instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            _instance._tweens.Add(tween);
        }

        internal static int ForTarget(Transform target, Action<Tweener> action)
        {
            if (_instance == null)
            {
                return 0;
            }
            var count = 0;
            foreach (var tween in _instance._tweens.ToArray())
            {
                if (tween.IsActive && tween.Target == target)
                {
                    action(tween);
                    count++;
                }
            }
            _instance._tweens.RemoveAll(t => !t.IsActive);
            return count;
        }

        private void Update()
        {
            foreach (var tween in _tweens.ToArray())
            {
                // A tween whose target was destroyed stops without calling back.
                if (tween.IsActive && tween.Target == null)
                {
                    tween.Kill();
                }
                if (tween.IsActive)
                {
                    tween.Update(Time.deltaTime);
                }
            }
            _tweens.RemoveAll(t => !t.IsActive);
        }
    }
}

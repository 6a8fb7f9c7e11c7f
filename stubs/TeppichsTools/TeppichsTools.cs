// Stand-in for the TeppichsTools library, written for this project from how the game's code uses it:
// an object pool over a prefab, a dictionary the asset loader fills, a picked colour and a countdown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TeppichsTools.Creation.Pools
{
    /// <summary>
    /// Instances of a prefab under one parent. Next hands out a released instance, or a new one, active and
    /// placed after what is already handed out in the parent, by any pool that shares it; ReleaseAll
    /// deactivates them all and keeps them for reuse.
    /// </summary>
    public class PrefabObjectPool<T> where T : Component
    {
        private readonly T prefab;
        private readonly Transform parent;
        private readonly List<T> inUse = new List<T>();
        private readonly Stack<T> released = new Stack<T>();

        public PrefabObjectPool(T prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        public IReadOnlyList<T> InUse => inUse;

        public T Next()
        {
            var item = released.Count > 0 ? released.Pop() : UnityEngine.Object.Instantiate(prefab, parent);
            item.transform.SetSiblingIndex(parent.Cast<Transform>().Count(t => t != item.transform && t.gameObject.activeSelf));
            inUse.Add(item);
            item.gameObject.SetActive(true);
            return item;
        }

        public void ReleaseAll()
        {
            foreach (var item in inUse.AsEnumerable().Reverse())
            {
                item.gameObject.SetActive(false);
                released.Push(item);
            }

            inUse.Clear();
        }
    }
}

namespace TeppichsTools.Data
{
    [Serializable]
    public class UnitySerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }

    [Serializable]
    public class PickedColor
    {
        public Color color = Color.white;
    }
}

namespace TeppichsTools.Time
{
    /// <summary>Counts a duration down; Tick says when it has run out.</summary>
    public class Ticker
    {
        private readonly float duration;
        private float elapsed;

        public Ticker(float duration) => this.duration = duration;

        public float Remaining => Math.Max(0, duration - elapsed);

        public bool Tick(float deltaTime)
        {
            elapsed += deltaTime;
            return elapsed >= duration;
        }
    }
}

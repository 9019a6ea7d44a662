/*
 * Caches renderer bounds per collider so repeated lookups skip reading Renderer.bounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LostPolygon.SwiftShadows {
    using LostPolygon.SwiftShadows.Internal;

    public class ColliderToRendererBoundsCache {
        private readonly ExposedDictionary<Collider, Bounds> _map = new ExposedDictionary<Collider, Bounds>(new ColliderEqualityComparer());

        public bool GetRendererBoundsFromCollider(Collider collider, out Bounds bounds) {
            // On a miss, reads the bounds from a Renderer on the collider's object and stores
            // them. Later hits return the stored value even if the renderer has moved, until
            // Clear.
            if (!_map.TryGetValue(collider, out bounds)) {
                Renderer renderer = collider.GetComponent<Renderer>();
                if (ReferenceEquals(renderer, null))
                    return false;

                bounds = renderer.bounds;
                _map.Add(collider, bounds);
            }

            return true;
        }

        public void Clear() {
            _map.Clear();
        }

        private sealed class ColliderEqualityComparer : IEqualityComparer<Collider> {
            public bool Equals(Collider x, Collider y) {
                return true;
            }

            public int GetHashCode(Collider obj) {
                return obj.GetInstanceID();
            }
        }
    }
}

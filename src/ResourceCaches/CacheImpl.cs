/*
 * Keeps Unity Resources loads in a dictionary keyed by path, so each asset that loads successfully
 * is read from Resources only once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace ResourceCaches {

class CacheImpl : Provider, ResourceCache  {

  readonly Dictionary<String, UnityEngine.Object> _cache = new Dictionary<String, UnityEngine.Object>();

  public CacheImpl() {}

  /// <summary>
  /// A cached hit is cast to T, so asking for the same path with an incompatible T throws
  /// InvalidCastException. A null load is not cached and is retried on the next call.
  /// </summary>
  public T GetResource<T>(String resourcePath) where T : UnityEngine.Object { 

    if(_cache.ContainsKey(resourcePath)) {
      return (T)_cache[resourcePath];
    }

    T resource = Resources.Load<T>(resourcePath);
    if(resource != null) {
      _cache.Add(resourcePath, resource);
    }
    
    return resource;
  }

  public void Start() {}

  public void Destroy() {}
}
}

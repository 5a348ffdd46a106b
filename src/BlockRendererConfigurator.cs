/*
 * Looks up the per-type render settings held in Configuration.RendererConfig: base and shadow
 * sprites, spawn, hit and destroy effect types, and prefab resource paths. Each getter checks for
 * the key first and throws a plain Exception naming the missing setting. RANDOM_COLOR has a
 * functionality entry but no renderer entry, so any getter here throws for it.
 */
using System;
using Blocks.Config;
using Effects;
using UnityEngine;

static class BlockRendererConfigurator
{
    public static Sprite GetBaseSprite(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].BaseSprite;
        }

        throw new Exception("Base sprite not configured.");
    }

    public static Sprite GetShadowSprite(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].ShadowSprite;
        }

        throw new Exception("Shadow sprite not configured.");
    }

    public static EffectType GetSpawnEffect(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].SpawnEffect;
        }

        throw new Exception("Spawn effect not configured.");
    }

    public static EffectType GetHitEffect(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].HitEffect;
        }

        throw new Exception("Hit effect not configured.");
    }

    public static EffectType GetDestroyEffect(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].DestroyEffect;
        }

        throw new Exception("Destroy effect not configured.");
    }

    /// <summary>
    /// Returns null, not an empty array, for entries built without a prefab list, such as the color
    /// types and BOMB_NUKE, so callers must check for null before iterating.
    /// </summary>
    public static string[] GetPrefabs(Blocks.Type blockType)
    {
        if (Blocks.Config.Configuration.RendererConfig.ContainsKey(blockType))
        {
            return Blocks.Config.Configuration.RendererConfig[blockType].Prefabs;
        }

        throw new Exception("Prefabs not configured.");
    }
}

/*
 * Holds two static lookup tables keyed by block Type. The first maps each type to how it looks:
 * sprites, spawn, hit and destroy effects, and prefab paths. The second maps each type to how it
 * reacts when hit: a FunctionalityType paired with either a follow-up Type or a SpellType. Both
 * are filled by static field initializers, so they are built once, when Configuration is first
 * used, and RenderConfig resolves its sprites through SpriteDictionary at that moment.
 * BlockRendererConfigurator reads the first table.
 */
using System;
using System.Collections.Generic;
using Blocks.Functionalities;
using Blocks.SpriteDict;
using Blocks.Renderers;
using Effects;

namespace Blocks.Config
{
    /// <summary>
    /// The two tables cover the same types except RANDOM_COLOR, which appears only in
    /// FunctionalityConfig. Renderer lookups for it therefore throw in BlockRendererConfigurator.
    /// </summary>
    class Configuration
    {
        public const string BLOCK_SPRITE_PATH = "Sprites/Blocks";

        /// <summary>
        /// Color types and BOMB_NUKE draw a base sprite and pass no prefab list. The other bombs
        /// and all durable, apple and carrot types use SpriteType.NONE for the base and give one
        /// prefab path that BlockRenderer instantiates under the block. Only the six bomb types set
        /// a spawn effect. Shadows are SHADOW_BASIC except BOMB_NUKE, which uses SHADOW_NUKE, and
        /// CARROT, which uses SHADOW_ROUNDED; the carrot ice tiers use SHADOW_BASIC again.
        /// </summary>
        public static Dictionary<Type, RenderConfig> RendererConfig =
            new Dictionary<Type, RenderConfig>
            {
                // Colors
                {
                    Type.RED, new RenderConfig(SpriteType.RED, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.ORANGE, new RenderConfig(SpriteType.ORANGE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.YELLOW, new RenderConfig(SpriteType.YELLOW, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.LIME, new RenderConfig(SpriteType.LIME, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.GREEN, new RenderConfig(SpriteType.GREEN, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.TEAL, new RenderConfig(SpriteType.TEAL, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.CYAN, new RenderConfig(SpriteType.CYAN, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.BLUE, new RenderConfig(SpriteType.BLUE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                {
                    Type.PURPLE, new RenderConfig(SpriteType.PURPLE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.BLOCK_DESTROY)
                },
                // Bombs and spells
                {
                    Type.BOMB_AREA, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.BOMB_AREA_SPAWN, EffectType.NONE,
                                                EffectType.BOMB_AREA_DESTROY,
                                                new string[] { "Prefabs/Blocks/RainbowAreaIdle" })
                },
                {
                    Type.BOMB_HORIZONTAL, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.BOMB_HORIZONTAL_SPAWN, EffectType.NONE,
                                                EffectType.BOMB_HORIZONTAL_DESTROY,
                                                new string[] { "Prefabs/Blocks/RainbowHorizontalIdle" })
                },
                {
                    Type.BOMB_VERTICAL, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.BOMB_VERTICAL_SPAWN, EffectType.NONE,
                                                EffectType.BOMB_VERTICAL_DESTROY,
                                                new string[] { "Prefabs/Blocks/RainbowVerticleIdle" })
                },
                {
                    Type.BOMB_CROSS, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.BOMB_CROSS_SPAWN, EffectType.NONE,
                                                EffectType.BOMB_CROSS_DESTROY,
                                                new string[] { "Prefabs/Blocks/RainbowCrossIdle" })
                },
                {
                    Type.BOMB_SPREAD, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.BOMB_SPREAD_SPAWN, EffectType.NONE,
                                                EffectType.BOMB_SPREAD_DESTROY,
                                                new string[] { "Prefabs/Blocks/LightBoxIdle" })
                },
                {
                    Type.BOMB_NUKE, new RenderConfig(SpriteType.BOMB_NUKE, SpriteType.SHADOW_NUKE,
                                                EffectType.SPECIAL_SPAWN, EffectType.NONE,
                                                EffectType.SPECIAL_EXPLOSION)
                },
                // Durable
                {
                    Type.DURABLE1, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.DURABLE_BREAK,
                                                new string[] { "Prefabs/Blocks/Ice1Idle" })
                },
                {
                    Type.DURABLE2, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.DURABLE_CRACK_1,
                                                new string[] { "Prefabs/Blocks/Ice2Idle" })
                },
                {
                    Type.DURABLE3, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.DURABLE_CRACK_2,
                                                new string[] { "Prefabs/Blocks/Ice3Idle" })
                },
                // Apple
                {
                    Type.APPLE, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.COLLECT_APPLE,
                                                new string[] { "Prefabs/Blocks/Apple" })
                },
                {
                    Type.APPLE_ICE_1, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.APPLE_ICE_CRACK_1,
                                                new string[] { "Prefabs/Blocks/AppleIce1Idle" })
                },
                {
                    Type.APPLE_ICE_2, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.APPLE_ICE_CRACK_2,
                                                new string[] { "Prefabs/Blocks/AppleIce2Idle" })
                },
                {
                    Type.APPLE_ICE_3, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.APPLE_ICE_CRACK_3,
                                                new string[] { "Prefabs/Blocks/AppleIce3Idle" })
                },
                // Carrot
                {
                    Type.CARROT, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_ROUNDED,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.COLLECT_CARROT,
                                                new string[] { "Prefabs/Blocks/Berry" })
                },
                {
                    Type.CARROT_ICE_1, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.CARROT_ICE_CRACK_1,
                                                new string[] { "Prefabs/Blocks/BerryIce1Idle" })
                },
                {
                    Type.CARROT_ICE_2, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.CARROT_ICE_CRACK_2,
                                                new string[] { "Prefabs/Blocks/BerryIce2Idle" })
                },
                {
                    Type.CARROT_ICE_3, new RenderConfig(SpriteType.NONE, SpriteType.SHADOW_BASIC,
                                                EffectType.NONE, EffectType.NONE,
                                                EffectType.CARROT_ICE_CRACK_3,
                                                new string[] { "Prefabs/Blocks/BerryIce3Idle" })
                }
            };

        /// <summary>
        /// Colors, DURABLE1, APPLE and CARROT use DestroyOnHit, the six bombs use SpellOnHit with
        /// their SpellType, and each ice or higher durable tier uses TypeChangeOnHit pointing one
        /// tier down. Example: DURABLE3 hit once becomes DURABLE2, then DURABLE1, and the third hit
        /// destroys it. APPLE_ICE_3 takes four hits: ICE_2, ICE_1, APPLE, then gone. A new tier
        /// needs an entry here and one in RendererConfig, or renderer lookups throw.
        /// </summary>
        public static Dictionary<Type, FunctionalityConfig> FunctionalityConfig =
            new Dictionary<Type, FunctionalityConfig>
            {
                // Colors
                {
                    Type.RANDOM_COLOR, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.RED, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.ORANGE, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.YELLOW, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.LIME, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.GREEN, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.TEAL, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.CYAN, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.BLUE, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.PURPLE, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                // Spells
                {
                    Type.BOMB_AREA, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.CLEAR_AREA)
                },
                {
                    Type.BOMB_HORIZONTAL, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.CLEAR_HORIZONTAL)
                },
                {
                    Type.BOMB_VERTICAL, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.CLEAR_VERTICAL)
                },
                {
                    Type.BOMB_CROSS, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.CLEAR_CROSS)
                },
                {
                    Type.BOMB_SPREAD, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.SPREAD_BOMBS)
                },
                {
                    Type.BOMB_NUKE, new FunctionalityConfig(FunctionalityType.SpellOnHit,
                                                            SpellType.NUKE)
                },
                // Durable
                {
                    Type.DURABLE1, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.DURABLE2, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.DURABLE1)
                },
                {
                    Type.DURABLE3, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.DURABLE2)
                },
                // Apple
                {
                    Type.APPLE, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.APPLE_ICE_1, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.APPLE)
                },
                {
                    Type.APPLE_ICE_2, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.APPLE_ICE_1)
                },
                {
                    Type.APPLE_ICE_3, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.APPLE_ICE_2)
                },
                // Carrot
                {
                    Type.CARROT, new FunctionalityConfig(FunctionalityType.DestroyOnHit)
                },
                {
                    Type.CARROT_ICE_1, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.CARROT)
                },
                {
                    Type.CARROT_ICE_2, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.CARROT_ICE_1)
                },
                {
                    Type.CARROT_ICE_3, new FunctionalityConfig(FunctionalityType.TypeChangeOnHit,
                                                            Type.CARROT_ICE_2)
                }
            };
    }

    /// <summary>
    /// Pairs an on-hit behavior with the one extra value it needs. The constructor used decides
    /// which extra value is set; the other keeps its sentinel, Type.EMPTY or SpellType.NONE.
    /// </summary>
    public class FunctionalityConfig
    {
        /// <summary>
        /// In the table, DestroyOnHit comes with neither extra value, TypeChangeOnHit with NextType
        /// and SpellOnHit with Spell.
        /// </summary>
        public FunctionalityType FType;
        /// <summary>
        /// The type the block becomes under TypeChangeOnHit; Type.EMPTY when no follow-up type was
        /// given.
        /// </summary>
        public Type NextType;
        /// <summary>
        /// The spell cast under SpellOnHit; SpellType.NONE when none was given.
        /// </summary>
        public SpellType Spell;

        /// <summary>
        /// For behaviors that take no argument, such as DestroyOnHit; both extra values get their
        /// sentinels.
        /// </summary>
        public FunctionalityConfig(FunctionalityType type)
        {
            FType = type;
            NextType = Type.EMPTY;
            Spell = SpellType.NONE;
        }

        /// <summary>
        /// For TypeChangeOnHit: nextType is the tier the block drops to, e.g. DURABLE3 passes
        /// DURABLE2.
        /// </summary>
        public FunctionalityConfig(FunctionalityType type, Type nextType)
        {
            FType = type;
            NextType = nextType;
            Spell = SpellType.NONE;
        }

        /// <summary>
        /// For SpellOnHit: spell is placed at the block's grid position, e.g. BOMB_CROSS passes
        /// CLEAR_CROSS.
        /// </summary>
        public FunctionalityConfig(FunctionalityType type, SpellType spell)
        {
            FType = type;
            NextType = Type.EMPTY;
            Spell = spell;
        }
    }

    /// <summary>
    /// Visual settings for one block type. Sprite enums are turned into Sprite objects in the
    /// constructor, so the table holds resolved sprites, not SpriteType values.
    /// </summary>
    public class RenderConfig
    {
        /// <summary>
        /// May be null; BlockRenderer then adds no SpriteRenderer to the base and shows only the
        /// prefabs.
        /// </summary>
        public UnityEngine.Sprite BaseSprite;
        /// <summary>
        /// When null, BlockRenderer creates no shadow object.
        /// </summary>
        public UnityEngine.Sprite ShadowSprite;

        /// <summary>
        /// BlockRenderer requests these on spawn, hit and destroy; NONE is sent as WAIT_ON_QUEUE,
        /// so a request still goes out.
        /// </summary>
        public EffectType SpawnEffect;
        /// <summary>
        /// Every entry in the table passes NONE here.
        /// </summary>
        public EffectType HitEffect;
        /// <summary>
        /// Tiered types each have their own, e.g. APPLE_ICE_2 uses APPLE_ICE_CRACK_2 while APPLE
        /// uses COLLECT_APPLE.
        /// </summary>
        public EffectType DestroyEffect;

        /// <summary>
        /// Resource paths instantiated under the block's base; null when the optional constructor
        /// argument is left out.
        /// </summary>
        public string[] Prefabs;

        /// <summary>
        /// prefabs defaults to null, which is what the color entries and BOMB_NUKE get.
        /// </summary>
        public RenderConfig(SpriteType baseSpr, SpriteType shadowSpr,
                        EffectType spawnEffect, EffectType hitEffect, EffectType destroyEffect,
                                    string[] prefabs = null)
        {
            // Sprites come from the SpriteDictionary singleton here. That dictionary must
            // therefore be ready before Configuration's static tables are first touched.
            BaseSprite = SpriteDictionary.Instance().GetSprite(baseSpr);
            ShadowSprite = SpriteDictionary.Instance().GetSprite(shadowSpr);
            SpawnEffect = spawnEffect;
            HitEffect = hitEffect;
            DestroyEffect = destroyEffect;
            // Arrays are reference types, so GetPrefabs hands callers this same array object.
            Prefabs = prefabs;
        }
    }
}

/*
 * Builds and drives the visual side of one block. A container holds a Base object, with a sprite,
 * instantiated prefabs or both, and an optional Shadow, all set up in the constructor from
 * BlockRendererConfigurator. Init then parents the container to the block. After that, spawn, hit
 * and destroy publish effect requests on the block's message bus, whose callbacks show or destroy
 * the container. Dragging scales the container, raises sorting, and moves and fades the shadow;
 * releasing restores them. The shadow materials and batching roots are static and shared.
 */
using System;
using System.Collections.Generic;
using Effects;
using static MessageBus;
using UnityEngine;

namespace Blocks.Renderers
{
    internal class BlockRenderer : Renderer
    {
        /// <summary>
        /// Dragged blocks shrink to 90% on all three axes.
        /// </summary>
        private const float DRAGSCALE = 0.9f;
        /// <summary>
        /// Sorting order while dragging: base and prefab sprites get 1001 on the drag layer.
        /// </summary>
        private const int DRAGSORTPOS = 1000;
        /// <summary>
        /// Resting shadow offset; while dragging, ShiftShadow uses double this, 0.3 and -0.3.
        /// </summary>
        private const float SHADOW_SHIFT_X = 0.15f;
        private const float SHADOW_SHIFT_Y = -0.15f;
        private const string SORTING_LAYER_NAME = "Game_Block";
        private const string SORTING_DRAG_LAYER_NAME = "Game_Effect";

        /// <summary>
        /// Shared by all instances and made once by SetMaterials from the first shadow that needs
        /// them.
        /// </summary>
        private static Material _alpha60Mat;
        private static Material _alpha12Mat;
        private readonly GameObject _blockBase;

        private readonly GameObject _container;
        private readonly Type _type;
        private Block _block;
        private EffectType _destroy;
        private EffectType _hit;
        private GameObject _prefabContainer;
        private GameObject _shadow;
        private EffectType _spawn;

        /// <summary>
        /// Order matters here. The base and shadow must exist before ResetShadow, and the prefabs
        /// are placed under _blockBase. If a type has no shadow sprite, _shadow stays null, and
        /// ResetShadow and ShiftShadow then leave it out.
        /// </summary>
        public BlockRenderer(Type blockType)
        {
            _type = blockType;

            _container = new GameObject("BlockRenderer");
            _blockBase = new GameObject("Base");
            _blockBase.transform.parent = _container.transform;

            DrawBaseSprite(blockType);
            DrawShadowSprite(blockType);

            SetEffects(blockType);

            AddPrefabs(blockType);

            ResetShadow();
        }

        // Init called after blocks
        private static readonly GameObject staticRoot = new GameObject("StaticBlockRoot");

        /// <summary>
        /// Both roots are static, created once with the class, and shared by every renderer as the
        /// batch roots used by Lock.
        /// </summary>
        private static readonly GameObject staticShadowRoot = new GameObject("StaticShadowRoot");

        /// <summary>
        /// Must run before OnSpawn, Hit, Destroy and SetDrag(false), which all read _block. The
        /// container sits at the block's origin, so shadow and prefab offsets are relative to the
        /// block.
        /// </summary>
        public void Init(Block block)
        {
            _block = block;
            _container.transform.parent = block.gameObject.transform;
            _container.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The container stays hidden until the spawn effect's callback runs; for types without a
        /// spawn effect, that means the WAIT_ON_QUEUE request. The null check skips a container
        /// already destroyed by then.
        /// </summary>
        public void OnSpawn()
        {
            _container.SetActive(false);
            RequestEffect(_spawn, () =>
                    {
                        if (_container != null)
                        {
                            _container.SetActive(true);
                        }
                    });
        }

        /// <summary>
        /// The callback is empty, so a hit only sends the effect request. Every configured type has
        /// NONE here, which is sent as WAIT_ON_QUEUE.
        /// </summary>
        public void Hit()
        {
            RequestEffect(_hit, () => { });
        }

        /// <summary>
        /// Each branch calls SetSortingOrder first, and then ShiftShadow or ResetShadow overrides
        /// the shadow's order. Example: dragging gives base 1001 and shadow 999. Releasing with
        /// sorting index 5 gives base 6, and the shadow goes to 5, then 0.
        /// </summary>
        public void SetDrag(bool isDragging)
        {
            if (isDragging)
            {
                _container.transform.localScale = new Vector3(DRAGSCALE, DRAGSCALE, DRAGSCALE);
                SetSortingOrder(DRAGSORTPOS, true);
                ShiftShadow();
            }
            else
            {
                _container.transform.localScale = Vector3.one;
                SetSortingOrder(_block.GetSortingIndex(), false);
                ResetShadow();
            }
        }

        public void SetSortingOrder(int basePos)
        {
            SetSortingOrder(basePos, false);
        }

        /// <summary>
        /// Destroys the two shared static roots, then requests the destroy effect. The container
        /// and its children are destroyed only in that effect's callback.
        /// </summary>
        public void Destroy()
        {
            if (staticRoot != null)
            {
                UnityEngine.Object.Destroy(staticRoot);
            }

            if (staticShadowRoot != null)
            {
                UnityEngine.Object.Destroy(staticShadowRoot);
            }

            RequestEffect(_destroy, () => { UnityEngine.Object.Destroy(_container); });
        }

        /// <summary>
        /// Passes the shadow and the base to Unity's static batching, with the shared static roots
        /// as batch roots.
        /// </summary>
        public void Lock()
        {
            StaticBatchingUtility.Combine(new[] { _shadow }, staticShadowRoot);
            StaticBatchingUtility.Combine(new[] { _blockBase }, staticRoot);
        }

        /// <summary>
        /// The base sprite always sits one order above the shadow. A prefab child named "block"
        /// with a SpriteRenderer gets the base order; if no prefab has one, the first prefab's
        /// BlockSortingList takes the order and layer instead.
        /// </summary>
        public void SetSortingOrder(int baseOrder, bool isDragging)
        {
            if (_blockBase.GetComponent<SpriteRenderer>() != null)
            {
                _blockBase.renderer.sortingOrder = baseOrder + 1;

                if (isDragging)
                {
                    _blockBase.renderer.sortingLayerName = SORTING_DRAG_LAYER_NAME;
                }
                else
                {
                    _blockBase.renderer.sortingLayerName = SORTING_LAYER_NAME;
                }
            }

            if (_shadow != null && _shadow.GetComponent<SpriteRenderer>() != null)
            {
                _shadow.renderer.sortingOrder = baseOrder;

                if (isDragging)
                {
                    _shadow.renderer.sortingLayerName = SORTING_DRAG_LAYER_NAME;
                }
                else
                {
                    _shadow.renderer.sortingLayerName = SORTING_LAYER_NAME;
                }
            }

            // Only types with a prefab list have this container, so color blocks stop here.
            Transform prefabs = _blockBase.transform.FindChild("PrefabContainer");
            if (prefabs == null)
            {
                return;
            }

            bool setBaseSprite = false;
            for (int i = 0; i < prefabs.childCount; i++)
            {
                Transform child = prefabs.GetChild(i).transform.FindChild("block");
                if (child != null)
                {
                    if (child.GetComponent<SpriteRenderer>() != null)
                    {
                        setBaseSprite = true;
                        child.gameObject.renderer.sortingOrder = baseOrder + 1;
                        if (isDragging)
                        {
                            child.gameObject.renderer.sortingLayerName = SORTING_DRAG_LAYER_NAME;
                        }
                        else
                        {
                            child.gameObject.renderer.sortingLayerName = SORTING_LAYER_NAME;
                        }
                    }
                }
            }

            if (!setBaseSprite)
            {
                // GetChild(0) exists because AddPrefabs creates the container only for a non-empty
                // list and adds one child per path.
                var sortingList = prefabs.GetChild(0).GetComponent<BlockSortingList>();
                if (sortingList != null)
                {
                    sortingList.SortOrder(baseOrder + 1);
                    if (isDragging)
                    {
                        sortingList.SetLayerName(SORTING_DRAG_LAYER_NAME);
                    }
                    else
                    {
                        sortingList.SetLayerName(SORTING_LAYER_NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Loads each path from the resource cache and instantiates it at the origin, then
        /// reparents it under PrefabContainer at local zero, centring every prefab on the block. A
        /// null or empty list leaves _prefabContainer null.
        /// </summary>
        private void AddPrefabs(Type blockType)
        {
            string[] prefabs = BlockRendererConfigurator.GetPrefabs(blockType);
            if (prefabs != null && prefabs.Length > 0)
            {
                _prefabContainer = new GameObject("PrefabContainer");
                _prefabContainer.transform.parent = _blockBase.transform;
                _prefabContainer.transform.localPosition = Vector3.zero;

                foreach (string b in prefabs)
                {
                    var prefab =
                        (GameObject)
                        UnityEngine.Object.Instantiate(
                                Locator.GetResourceCache().GetResource<GameObject>(b), Vector3.zero,
                                    Quaternion.identity);
                    prefab.transform.parent = _prefabContainer.transform;
                    prefab.transform.localPosition = Vector3.zero;
                }
            }
        }

        private void SetEffects(Type blockType)
        {
            _spawn = BlockRendererConfigurator.GetSpawnEffect(blockType);
            _hit = BlockRendererConfigurator.GetHitEffect(blockType);
            _destroy = BlockRendererConfigurator.GetDestroyEffect(blockType);
        }

        /// <summary>
        /// A null shadow sprite leaves _shadow null, which ResetShadow, ShiftShadow and
        /// SetSortingOrder check for.
        /// </summary>
        private void DrawShadowSprite(Type blockType)
        {
            Sprite sprite = BlockRendererConfigurator.GetShadowSprite(blockType);
            if (sprite == null)
            {
                return;
            }

            _shadow = new GameObject("Shadow");
            _shadow.transform.parent = _container.transform;

            var spriteRenderer = _shadow.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = sprite;
            spriteRenderer.sortingLayerName = SORTING_LAYER_NAME;
        }

        /// <summary>
        /// A null base sprite leaves _blockBase without a SpriteRenderer; SetSortingOrder checks
        /// for that component before using it.
        /// </summary>
        private void DrawBaseSprite(Type blockType)
        {
            Sprite sprite = BlockRendererConfigurator.GetBaseSprite(blockType);

            if (sprite == null)
            {
                return;
            }

            var spriteRenderer = _blockBase.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = BlockRendererConfigurator.GetBaseSprite(blockType);
            spriteRenderer.sortingLayerName = SORTING_LAYER_NAME;
        }

        /// <summary>
        /// Resting state: 60% opacity, the small offset and sorting order 0, which overrides what
        /// SetSortingOrder just set.
        /// </summary>
        private void ResetShadow()
        {
            if (_shadow == null)
            {
                return;
            }

            if (_alpha12Mat == null || _alpha60Mat == null)
            {
                SetMaterials(_shadow);
            }

            _shadow.renderer.material = _alpha60Mat;
            _shadow.transform.localPosition = new Vector3(SHADOW_SHIFT_X, SHADOW_SHIFT_Y, 0);
            _shadow.renderer.sortingOrder = 0;
        }

        /// <summary>
        /// Drag state: 12% opacity, double offset and order 999, two below the dragged base at
        /// 1001.
        /// </summary>
        private void ShiftShadow()
        {
            if (_shadow == null)
            {
                return;
            }

            if (_alpha12Mat == null || _alpha60Mat == null)
            {
                SetMaterials(_shadow);
            }

            _shadow.renderer.material = _alpha12Mat;
            _shadow.transform.localPosition = new Vector3(0.3f, -0.3f, 0);
            _shadow.renderer.sortingOrder = 999;
        }

        /// <summary>
        /// Sets the alpha of obj's own material to 0.12 and copies it, then sets the alpha to 0.60
        /// and keeps that material object itself. The first shadow's material thus becomes
        /// _alpha60Mat and is reused by later shadows, and its RGB carries over to both.
        /// </summary>
        private static void SetMaterials(GameObject obj)
        {
            obj.renderer.material.color = new Color(obj.renderer.material.color.r,
                                                obj.renderer.material.color.g,
                                                    obj.renderer.material.color.b, 0.12f);
            _alpha12Mat = new Material(obj.renderer.material);

            obj.renderer.material.color = new Color(obj.renderer.material.color.r,
                                                obj.renderer.material.color.g,
                                                    obj.renderer.material.color.b, 0.60f);
            _alpha60Mat = obj.renderer.material;
        }

        /// <summary>
        /// NONE is swapped for WAIT_ON_QUEUE, so a request is always published; OnSpawn and Destroy
        /// rely on its callback. The extra data is taken when the request is made: the type, the
        /// block's world position, its sorting index plus one, and the block object.
        /// </summary>
        private void RequestEffect(EffectType effect, Action onComplete)
        {
            if (effect == EffectType.NONE)
            {
                effect = EffectType.WAIT_ON_QUEUE;
            }

            _block.GetMessageBus().Publish(
                new MessageBus.Event(
                Topic.EFFECTS_REQUEST, this, new Dictionary<string, object>
                                                {
                                                    {
                                                        "request", new EffectRequest(
                                                        effect,
                                                        true,
                                                        _block.GetDelay(), this,
                                                        new Dictionary<string, object>
                                                                        {
                                                                            { "type", _type },
                                                                            {
                                                                                "position",
                                                                                _block
                                                                                .gameObject
                                                                                .transform
                                                                                .position
                                                                            },
                                                                            {
                                                                                "sortingOrder",
                                                                                _block
                                                                                .GetSortingIndex() + 1
                                                                            },
                                                                            {
                                                                                "origin",
                                                                                _block.gameObject
                                                                            }
                                                                        }, onComplete)
                                                    }
                                                }));
        }
    }
}

// Stand-in for spine-unity (namespace Spine.Unity): SkeletonRenderer/SkeletonAnimation/SkeletonGraphic components that own a Skeleton and an AnimationState and play them on the virtual clock (UnityEngine.Engine.onUpdate); no drawing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class AtlasAsset : UnityEngine.Object
    {
        public Material[] materials;
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
        public AtlasAsset[] atlasAssets;
        private SkeletonData skeletonData;

        public SkeletonDataAsset()
        {
            AtlasAsset atlas = new AtlasAsset();
            atlas.materials = new Material[] { new Material(Shader.Find("Spine/Skeleton")) };
            atlasAssets = new AtlasAsset[] { atlas };
        }

        // One skeleton data per asset, shared by every skeleton made from it.
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
            }
            return skeletonData;
        }
    }

    // Plays every live skeleton component once per frame.
    internal static class SpineClock
    {
        private static readonly List<ISpineTicked> ticked = new List<ISpineTicked>();
        private static readonly HashSet<ISpineTicked> known = new HashSet<ISpineTicked>();

        static SpineClock()
        {
            Engine.onUpdate += Tick;
        }

        internal static void Register(ISpineTicked component)
        {
            if (known.Add(component))
            {
                ticked.Add(component);
            }
        }

        private static void Tick()
        {
            foreach (ISpineTicked component in ticked.ToArray())
            {
                if ((UnityEngine.Object)component == null)
                {
                    ticked.Remove(component);
                    known.Remove(component);
                    continue;
                }
                try
                {
                    component.Tick();
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Spine update error: " + e);
                }
            }
        }
    }

    internal interface ISpineTicked
    {
        void Tick();
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] public Skeleton skeleton;
        private Skeleton ownSkeleton;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public virtual void Awake()
        {
            Initialize();
        }

        // Builds this component's own skeleton (a copy made by Instantiate gets a fresh one, not the original's).
        public virtual void Initialize()
        {
            if (skeleton != null && skeleton == ownSkeleton)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = new SkeletonDataAsset();
            }
            ownSkeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            skeleton = ownSkeleton;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, ISpineTicked
    {
        public float timeScale = 1f;
        [System.NonSerialized] public Spine.AnimationState state;
        private Spine.AnimationState ownState;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // a copy made by Instantiate carries its own copied state and is played from its first use
            SpineClock.Register(this);
            if (state != null && state == ownState)
            {
                return;
            }
            ownState = new Spine.AnimationState(skeleton.Data);
            state = ownState;
        }

        void ISpineTicked.Tick()
        {
            if (isActiveAndEnabled && state != null)
            {
                state.Update(Time.deltaTime * timeScale);
            }
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.Graphic, ISpineTicked
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool freeze;
        public bool unscaledTime;
        public float timeScale = 1f;
        [System.NonSerialized] private Skeleton skeleton;
        [System.NonSerialized] private Spine.AnimationState state;
        private Skeleton ownSkeleton;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get
            {
                if (skeletonDataAsset == null)
                {
                    skeletonDataAsset = new SkeletonDataAsset();
                }
                return skeletonDataAsset;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize();
                return state;
            }
        }

        public virtual void Awake()
        {
            Initialize();
        }

        // This component's own skeleton and state (a copy made by Instantiate gets fresh ones).
        public void Initialize()
        {
            SpineClock.Register(this);
            if (skeleton != null && skeleton == ownSkeleton && state != null)
            {
                return;
            }
            ownSkeleton = new Skeleton(SkeletonDataAsset.GetSkeletonData(false));
            skeleton = ownSkeleton;
            state = new Spine.AnimationState(skeleton.Data);
        }

        void ISpineTicked.Tick()
        {
            if (isActiveAndEnabled && !freeze && state != null)
            {
                state.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
            }
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color32 color)
        {
            skeleton.R = color.r / 255f;
            skeleton.G = color.g / 255f;
            skeleton.B = color.b / 255f;
            skeleton.A = color.a / 255f;
        }

        public static void SetColor(this Slot slot, Color32 color)
        {
            slot.R = color.r / 255f;
            slot.G = color.g / 255f;
            slot.B = color.b / 255f;
            slot.A = color.a / 255f;
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        // A copy of the attachment that draws the sprite's picture with the given material.
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial, bool premultiplyAlpha = true, bool cloneMeshAsLinked = true, bool useOriginalRegionSize = false)
        {
            AtlasRegion region = new AtlasRegion();
            region.name = sprite == null ? o.Name : sprite.name;
            region.page = new AtlasPage();
            region.page.name = region.name;
            region.page.rendererObject = sourceMaterial;
            MeshAttachment mesh = o as MeshAttachment;
            if (mesh != null)
            {
                MeshAttachment meshClone = new MeshAttachment(mesh.Name);
                meshClone.RendererObject = region;
                meshClone.Path = mesh.Path;
                meshClone.Bones = mesh.Bones;
                meshClone.Vertices = mesh.Vertices;
                meshClone.WorldVerticesLength = mesh.WorldVerticesLength;
                meshClone.Edges = mesh.Edges;
                meshClone.triangles = mesh.triangles;
                meshClone.HullLength = mesh.HullLength;
                meshClone.RegionUVs = mesh.RegionUVs;
                meshClone.RegionU = 0f;
                meshClone.RegionV = 0f;
                meshClone.RegionU2 = 1f;
                meshClone.RegionV2 = 1f;
                meshClone.UpdateUVs();
                return meshClone;
            }
            RegionAttachment regionClone = new RegionAttachment(o.Name);
            regionClone.RendererObject = region;
            regionClone.SetUVs(0f, 1f, 1f, 0f, false);
            return regionClone;
        }

        // A copy of a region attachment, so that changing it leaves the skin's own attachment as it was.
        public static Attachment GetClone(this Attachment o, bool cloneMeshesAsLinked)
        {
            RegionAttachment region = (RegionAttachment)o;
            RegionAttachment clone = new RegionAttachment(region.Name);
            clone.RendererObject = region.RendererObject;
            clone.UVs = (float[])region.UVs.Clone();
            return clone;
        }
    }
}

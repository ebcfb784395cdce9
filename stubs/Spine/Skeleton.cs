// Stand-in for the Spine runtime's skeleton model (namespace Spine): Skeleton, SkeletonData, slots, skins and attachments. No drawing; there is no skeleton file here, so a blank skeleton grows the slots, attachments and animations that are asked for by name.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        private readonly List<SlotData> slots = new List<SlotData>();
        private readonly List<Animation> animations = new List<Animation>();
        private readonly Skin defaultSkin = new Skin("default");

        public List<Animation> Animations { get { return animations; } }

        public List<SlotData> Slots { get { return slots; } }

        public Skin DefaultSkin { get { return defaultSkin; } }

        public SlotData FindSlot(string slotName)
        {
            foreach (SlotData slotData in slots)
            {
                if (slotData.Name == slotName)
                {
                    return slotData;
                }
            }
            return null;
        }

        internal SlotData FindOrAddSlot(string slotName)
        {
            SlotData slotData = FindSlot(slotName);
            if (slotData == null)
            {
                slotData = new SlotData(slots.Count, slotName);
                slots.Add(slotData);
            }
            return slotData;
        }

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in animations)
            {
                if (animation.name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }

        // Without animation data every animation lasts Animation.DefaultDuration.
        internal Animation FindOrAddAnimation(string animationName)
        {
            Animation animation = FindAnimation(animationName);
            if (animation == null)
            {
                animation = new Animation(animationName, Animation.DefaultDuration);
                animations.Add(animation);
            }
            return animation;
        }
    }

    public class SlotData
    {
        private readonly int index;
        private readonly string name;

        public SlotData(int index, string name)
        {
            this.index = index;
            this.name = name;
        }

        public int Index { get { return index; } }

        public string Name { get { return name; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class Slot
    {
        public SlotData data;
        private readonly Skeleton skeleton;
        private Attachment attachment;

        public float R = 1f, G = 1f, B = 1f;
        private float a = 1f;

        public Slot(SlotData data, Skeleton skeleton)
        {
            this.data = data;
            this.skeleton = skeleton;
        }

        public SlotData Data { get { return data; } }

        public Skeleton Skeleton { get { return skeleton; } }

        public float A { get { return a; } set { a = value; } }

        public Attachment Attachment
        {
            get { return attachment; }
            set { attachment = value; }
        }

        public override string ToString()
        {
            return data.Name;
        }
    }

    public class Skin
    {
        private readonly string name;
        private readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly List<Slot> slots = new List<Slot>();
        private Skin skin;
        public float R = 1f, G = 1f, B = 1f, A = 1f;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (SlotData slotData in data.Slots)
            {
                slots.Add(new Slot(slotData, this));
            }
        }

        public SkeletonData Data { get { return data; } }

        public List<Slot> Slots { get { return slots; } }

        public Skin Skin { get { return skin; } }

        // A blank skeleton has the slots that are asked for.
        public Slot FindSlot(string slotName)
        {
            foreach (Slot slot in slots)
            {
                if (slot.data.Name == slotName)
                {
                    return slot;
                }
            }
            Slot newSlot = new Slot(data.FindOrAddSlot(slotName), this);
            slots.Add(newSlot);
            return newSlot;
        }

        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
        }

        // Looks in the current skin, then in the default skin; null when neither has it.
        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            return GetAttachment(FindSlot(slotName).data.Index, attachmentName);
        }

        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null)
            {
                return null;
            }
            if (skin != null)
            {
                Attachment attachment = skin.GetAttachment(slotIndex, attachmentName);
                if (attachment != null)
                {
                    return attachment;
                }
            }
            return data.DefaultSkin.GetAttachment(slotIndex, attachmentName);
        }

        // Without skeleton data, an attachment named for the first time is added to the default skin (as a region).
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (attachmentName == null)
            {
                slot.Attachment = null;
                return;
            }
            Attachment attachment = GetAttachment(slot.data.Index, attachmentName);
            if (attachment == null)
            {
                attachment = new RegionAttachment(attachmentName);
                data.DefaultSkin.SetAttachment(slot.data.Index, attachmentName, attachment);
            }
            slot.Attachment = attachment;
        }
    }

    public abstract class Attachment
    {
        private readonly string name;

        protected Attachment(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class RegionAttachment : Attachment
    {
        public object RendererObject;
        public float[] UVs = new float[8];

        public RegionAttachment(string name) : base(name)
        {
        }

        // The four corners' texture coordinates, turned a quarter when the region is rotated in its atlas.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            if (rotate)
            {
                UVs[0] = u2; UVs[1] = v2;
                UVs[2] = u; UVs[3] = v2;
                UVs[4] = u; UVs[5] = v;
                UVs[6] = u2; UVs[7] = v;
            }
            else
            {
                UVs[0] = u; UVs[1] = v2;
                UVs[2] = u; UVs[3] = v;
                UVs[4] = u2; UVs[5] = v;
                UVs[6] = u2; UVs[7] = v2;
            }
        }
    }

    public class MeshAttachment : Attachment
    {
        public object RendererObject;
        public string Path;
        public int[] Bones;
        public float[] Vertices;
        public int WorldVerticesLength;
        public int[] Edges;
        public int[] triangles;
        public int HullLength;
        public bool RegionRotate;
        public float RegionU, RegionV, RegionU2, RegionV2;
        public float[] RegionUVs;
        public float[] UVs;

        public MeshAttachment(string name) : base(name)
        {
        }

        public int[] Triangles { get { return triangles; } set { triangles = value; } }

        // Maps the mesh's region coordinates (0..1) into the region's place in its texture.
        public void UpdateUVs()
        {
            if (RegionUVs == null)
            {
                UVs = new float[0];
                return;
            }
            float u = RegionU, v = RegionV, width = RegionU2 - RegionU, height = RegionV2 - RegionV;
            if (UVs == null || UVs.Length != RegionUVs.Length)
            {
                UVs = new float[RegionUVs.Length];
            }
            for (int i = 0; i + 1 < RegionUVs.Length; i += 2)
            {
                if (RegionRotate)
                {
                    UVs[i] = u + RegionUVs[i + 1] * width;
                    UVs[i + 1] = v + height - RegionUVs[i] * height;
                }
                else
                {
                    UVs[i] = u + RegionUVs[i] * width;
                    UVs[i + 1] = v + RegionUVs[i + 1] * height;
                }
            }
        }
    }

    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat
    }

    public class AtlasPage
    {
        public string name;
        public object rendererObject;
        public int width, height;
        public TextureWrap uWrap, vWrap;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public string name;
        public int width, height;
        public int originalWidth, originalHeight;
        public bool rotate;
    }
}

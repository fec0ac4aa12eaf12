// Stand-in for Spine (spine-csharp runtime): Skeleton, SkeletonData, Slot, Skin, written from the game's calls; not Spine's code.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class SlotData
    {
        public SlotData(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; }
        public string Name { get; }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }
        public SlotData Data { get; }
        // The placeholder setup pose shows no attachment.
        public Attachment Attachment { get; set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }

        // The placeholder skin has an attachment of any name for any slot.
        public Attachment GetAttachment(int slotIndex, string name)
        {
            return new Attachment(name);
        }
    }

    // Placeholder skeleton data: it knows any animation, slot and skin name asked for; each animation lasts one second.
    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, SlotData> slots = new Dictionary<string, SlotData>();
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public Animation FindAnimation(string animationName) => Find(animations, animationName, () => new Animation(animationName, 1f));
        public SlotData FindSlot(string slotName) => Find(slots, slotName, () => new SlotData(slots.Count, slotName));
        public Skin FindSkin(string skinName) => Find(skins, skinName, () => new Skin(skinName));

        internal static T Find<T>(Dictionary<string, T> map, string name, Func<T> make)
        {
            if (!map.TryGetValue(name, out T value))
            {
                map[name] = value = make();
            }
            return value;
        }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }

        public Slot FindSlot(string slotName) => SkeletonData.Find(slots, slotName, () => new Slot(Data.FindSlot(slotName)));

        public void SetSkin(string skinName)
        {
            Skin = Data.FindSkin(skinName);
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        // The placeholder skeleton has no bones to pose.
        public void SetBonesToSetupPose()
        {
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot slot in slots.Values)
            {
                slot.Attachment = null;
            }
        }
    }
}

/*
 * Shows picked-up items in a fixed row of UI image slots, where slot i mirrors entry i of the item
 * list kept by EventManager or, for season two, Season2EventManager. itemIndex records, in slot
 * order, the enum value of each item shown, so a removal can find its slot by value. Both seasons
 * share the same slots and the same itemIndex, differing only in which manager's list and sprites
 * they read. Enum values from either season are stored there as plain ints.
 */
using System.Collections.Generic;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.MissionAndItems
{
    public class Inventory : MonoBehaviour
    {
        /// <summary>
        /// One Image per slot; it must hold at least as many entries as the manager's item list,
        /// because AddItem indexes it by list position.
        /// </summary>
        [SerializeField] private List<Image> itemImages;
        public List<int> itemIndex = new List<int>();


        /// <summary>
        /// Fills every hidden slot from the manager's list entry at the same position; shown slots
        /// are skipped, so calling it again only adds what is new. Enabling the image is what marks
        /// a slot as filled.
        /// </summary>
        public void AddItem()
        {
            for (var i = 0; i < EventManager.ItemName.Count; i++)
                if (!itemImages[i].enabled)
                {
                    itemIndex.Add((int) EventManager.ItemName[i]);
                    itemImages[i].sprite = EventManager.GetSprite(i);
                    SetItemImageSize(itemImages[i].sprite, itemImages[i]);
                    itemImages[i].enabled = true;
                }
        }


        public void AddSeason2Items()
        {
            for (var i = 0; i < Season2EventManager.ItemName.Count; i++)
                if (!itemImages[i].enabled)
                {
                    itemIndex.Add((int) Season2EventManager.ItemName[i]);
                    itemImages[i].sprite = Season2EventManager.GetSprite(i);
                    SetItemImageSize(itemImages[i].sprite, itemImages[i]);
                    itemImages[i].enabled = true;
                }
        }


        /// <summary>
        /// Clears the removed item's slot and every slot after it, drops them from itemIndex and
        /// the manager's list, then lets AddItem refill from the shorter list, shifting later items
        /// down. Example: itemIndex [3,5,7], remove 5: slot is 1, slots 1 and 2 clear, itemIndex
        /// becomes [3], and AddItem fills slot 1 with the former third item. If the item is not
        /// shown, slot is -1 and no slot clears, but the list removal and AddItem still run.
        /// </summary>
        public void RemoveItem(Missions.NameItem unlockKeyName)
        {
            var slot = itemIndex.IndexOf((int) unlockKeyName);
            for (var i = slot; slot >= 0 && i < itemIndex.Count; i++)
            {
                itemImages[i].sprite = null;
                itemImages[i].enabled = false;
            }

            if (slot >= 0) itemIndex.RemoveRange(slot, itemIndex.Count - slot);
            EventManager.ItemName.Remove(unlockKeyName);
            AddItem();
        }


        public void RemoveSeason2Item(Season2Missions.NameItem unlockKeyName)
        {
            var slot = itemIndex.IndexOf((int) unlockKeyName);
            for (var i = slot; slot >= 0 && i < itemIndex.Count; i++)
            {
                itemImages[i].sprite = null;
                itemImages[i].enabled = false;
            }

            if (slot >= 0) itemIndex.RemoveRange(slot, itemIndex.Count - slot);
            Season2EventManager.ItemName.Remove(unlockKeyName);
            AddSeason2Items();
        }


        public void ClearItems()
        {
            EventManager.ItemName.Clear();
            for (var i = 0; i < itemImages.Count; i++)
            {
                itemImages[i].sprite = null;
                itemImages[i].enabled = false;
            }

            itemIndex.Clear();
        }


        public void ClearSeason2Items()
        {
            Season2EventManager.ItemName.Clear();
            for (var i = 0; i < itemImages.Count; i++)
            {
                itemImages[i].sprite = null;
                itemImages[i].enabled = false;
            }

            itemIndex.Clear();
        }


        /// <summary>
        /// Width becomes the sprite's pixelsPerUnit and height keeps the sprite's aspect ratio; for
        /// example 100 ppu with a 200x100 rect gives 100x50. Collapsing the anchors to one point
        /// makes sizeDelta the absolute size, and SetAllDirty makes the graphic rebuild.
        /// </summary>
        private static void SetItemImageSize(Sprite activeSprite, Image image)
        {
            var scalePerUnitSize = activeSprite.pixelsPerUnit;

            var heightPerWidth = activeSprite.pixelsPerUnit / activeSprite.rect.width * activeSprite.rect.height;


            var rectTransform = image.rectTransform;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(scalePerUnitSize, heightPerWidth);
            image.SetAllDirty();
        }
    }
}

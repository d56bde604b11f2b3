/*
 * A weighted drop table of items and their skins. CalculateLoot lays every skin's weight end to
 * end as a half-open range [rangeFrom, rangeTo) and stores the total. PickLootDropItem then draws
 * a number below that total and returns the item and texture whose range contains it, so
 * CalculateLoot must run first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LootTable {
    [System.Serializable]
    public class ItemDrop {
        [HideInInspector]
        public string name;
        public GameObject item;
        public SkinDrop[] skins;
    }

    [System.Serializable]
    public class SkinDrop {
        [HideInInspector]
        public string name;
        [HideInInspector]
        public int rangeFrom;
        [HideInInspector]
        public int rangeTo;

        public Texture texture;
        public int dropWeight;
        public float dropPercent;
    }

    private int totalWeight;

    public List<ItemDrop> dropTable = new List<ItemDrop>();

    public LootTable() {

    }
    public void CalculateLoot () {

        if(dropTable != null && dropTable.Count > 0) {
            int rangeCounter = 0;
            foreach(ItemDrop item in dropTable) {
                foreach(SkinDrop skin in item.skins) {
                    skin.rangeFrom = rangeCounter;
                    // For weights 3 and 1, the ranges become [0,3) and [3,4) and the total becomes
                    // 4, giving drop percents of 75 and 25.
                    rangeCounter += skin.dropWeight;
                    skin.rangeTo = rangeCounter;
                }
            }

            totalWeight = rangeCounter;

            //reporting purposes only
            foreach(ItemDrop item in dropTable) {
                item.name = item.item.ToString();
                int index = item.name.IndexOf(' ');
                // Display names keep only the text before the first space of the object's string
                // form.
                item.name = item.name.Substring(0, index);

                foreach(SkinDrop skin in item.skins) {
                    skin.dropPercent = (float)skin.dropWeight / totalWeight * 100f;
                    skin.name = skin.texture.ToString();
                    int tindex = skin.name.IndexOf(' ');
                    skin.name = skin.name.Substring(0, tindex);
                }
            }
        }
    }

    public KeyValuePair<GameObject, Texture> PickLootDropItem() {
        // Random.Range with integers excludes the maximum, so with a total of 4 the draw is 0 to
        // 3, and a 3 picks the second skin.
        int selection = Random.Range(0, totalWeight);
        foreach (ItemDrop item in dropTable) {
            foreach (SkinDrop skin in item.skins) {
                if (selection >= skin.rangeFrom && selection < skin.rangeTo) {
                    return new KeyValuePair<GameObject, Texture>(item.item, skin.texture);
                }
            }
        }

        //just in case
        return new KeyValuePair<GameObject, Texture>(dropTable[0].item, dropTable[0].skins[0].texture);
    }
}

/*
 * Spawns moving items as children of a container, placing and sizing each at random around this
 * object's own local position and scale. CreateOne picks the prefab and the type from one roll, so
 * ice prefabs and the ice type go together; CreateHolder makes one fixed green item with set mass
 * and gravity.
 */
using UnityEngine;
using RennoTo.Util;

public class MCreator : KMono.KMono {

    public Vector2 creatOffset;
    public Vector2 scaleOffset;

    public void CreateHolder(Transform itemContainer, MItem itemPrefab)
    {
        MItem item = Instantiate(itemPrefab);
        item.transform.SetParent(itemContainer);
        item.SetAll(0.1f, 0.0f, 5.7f, 1.9f, 0, 0);
        item.itemType = ItemType.GREEN;
        // Runs after SetAll, so it replaces the area-based mass and adds a small negative gravity.
        item.SetMass(11.19f,-0.05f);
    }

    public void CreateOne(Transform itemContainer, MItem itemPrefab, MItem icePrefab, float sp = 3, float dy = 0)
    {
        // Above 95 uses the ice prefab; below 75 gives red, 75 to 94 green, the rest ice.
        int rand = KRand.RandInt(100);
        MItem item = null;
        if (rand > 95)
        {
            item = Instantiate(icePrefab);
        }
        else {
            item = Instantiate(itemPrefab);
        }
        
        item.transform.SetParent(itemContainer);

        float px = transform.localPosition.x + RandFloat(creatOffset.x);
        float py = transform.localPosition.y + RandFloat(creatOffset.y);
        float sx = transform.localScale.x + RandFloat(scaleOffset.x);
        float sy = transform.localScale.y + RandFloat(scaleOffset.y);
        item.SetAll(px,py, sx, sy, sp,dy); 
        if (rand < 75)
        {
            item.itemType = ItemType.RED;
        }
        else if(rand < 95)
        {
            item.itemType = ItemType.GREEN;
        }
        else
        {
            item.itemType = ItemType.ICE;
        }
    }

    private float RandFloat(float f)
    {
        // Gives a value from about -f to f; with f = 1, from -1 to 1.
        f = KRand.RandFloat(0, 2 * f) - f;
        return f;
    }
}

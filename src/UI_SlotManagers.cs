/*
 * Fills one random slot with a randomly chosen building and a random level, using the shared
 * UI_Buildings data. BinaAt picks a slot index and a building number, copies that building's
 * sprite and edge insets onto the slot's Image and RectTransform, then writes its title and level
 * to the label at the same index. Slots and Labels are parallel arrays, so entry i of each belongs
 * to the same place. Repeated calls can land on a slot that is already filled and overwrite it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SlotManagers : MonoBehaviour {

    /// <summary>
    /// Static reference shared by every instance; other code can reach the manager through it once
    /// it is assigned.
    /// </summary>
    public static UI_SlotManagers instance;
   

   /// <summary>
   /// Slot images, indexed 0 to 8 by BinaAt, so at least nine entries are needed; each one needs an
   /// Image and a RectTransform.
   /// </summary>
   public GameObject[] Slots;
   /// <summary>
   /// Labels parallel to Slots: Labels[i] describes Slots[i], so both arrays are indexed together
   /// and each entry needs a UI_Label.
   /// </summary>
   public GameObject[] Labels;
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Places one random building in one random slot; each call makes one change and may replace
    /// what that slot already showed.
    /// </summary>
    public void BinaAt()
    {
        // Integer Random.Range excludes the upper bound, so this yields 0 through 8.
        int index_slot = Random.Range(0, 9);
        // Yields 1 through 11, one value per branch below, so exactly one branch always runs.
        int index_building = Random.Range(1, 12);
        if (index_building == 1)
        {
           
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.archery.image;
            // offsetMin is the lower-left corner relative to the anchors, so left and bottom act
            // as positive insets; for example left 10 and bottom 5 give (10, 5).
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.archery.left, UI_Buildings.instance.timur.archery.bottom);
            // offsetMax is the upper-right corner relative to the anchors, so right and top are
            // negated to pull that corner inward; right 20 and top 8 give (-20, -8).
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.archery.right, -UI_Buildings.instance.timur.archery.top);
            // The title is set before the level because SetLevel is what makes the label visible,
            // so the label appears with the new title already in place.
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.archery.title);
            // The level is a random 0 through 14, independent of the slot and the building.
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0,15));
        }
        else if (index_building == 2)
        {
            // Building 2 uses the barracks entry, with the same four steps as the archery branch.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.barracks.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.barracks.left, UI_Buildings.instance.timur.barracks.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.barracks.right, -UI_Buildings.instance.timur.barracks.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.barracks.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 3)
        {
            // Building 3 uses the blacksmith entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.blacksmith.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.blacksmith.left, UI_Buildings.instance.timur.blacksmith.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.blacksmith.right, -UI_Buildings.instance.timur.blacksmith.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.blacksmith.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 4)
        {
            // Building 4 uses the farm entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.farm.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.farm.left, UI_Buildings.instance.timur.farm.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.farm.right, -UI_Buildings.instance.timur.farm.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.farm.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 5)
        {
            // Building 5 uses the market entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.market.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.market.left, UI_Buildings.instance.timur.market.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.market.right, -UI_Buildings.instance.timur.market.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.market.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 6)
        {
            // Building 6 uses the school entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.school.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.school.left, UI_Buildings.instance.timur.school.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.school.right, -UI_Buildings.instance.timur.school.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.school.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 7)
        {
            // Building 7 uses the school2 entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.school2.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.school2.left, UI_Buildings.instance.timur.school2.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.school2.right, -UI_Buildings.instance.timur.school2.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.school2.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 8)
        {
            // Building 8 uses the shelter entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.shelter.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.shelter.left, UI_Buildings.instance.timur.shelter.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.shelter.right, -UI_Buildings.instance.timur.shelter.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.shelter.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }
        else if (index_building == 9)
        {
            // Building 9 uses the siegeworks entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.siegeworks.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.siegeworks.left, UI_Buildings.instance.timur.siegeworks.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.siegeworks.right, -UI_Buildings.instance.timur.siegeworks.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.siegeworks.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }

        else if (index_building == 10)
        {
            // Building 10 uses the stables entry, with the same steps as above.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.stables.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.stables.left, UI_Buildings.instance.timur.stables.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.stables.right, -UI_Buildings.instance.timur.stables.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.stables.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }

        else if (index_building == 11)
        {
            // Building 11, the highest value drawn, uses the stonecutter entry.
            Slots[index_slot].GetComponent<Image>().sprite = UI_Buildings.instance.timur.stonecutter.image;
            Slots[index_slot].GetComponent<RectTransform>().offsetMin = new Vector2(UI_Buildings.instance.timur.stonecutter.left, UI_Buildings.instance.timur.stonecutter.bottom);
            Slots[index_slot].GetComponent<RectTransform>().offsetMax = new Vector2(-UI_Buildings.instance.timur.stonecutter.right, -UI_Buildings.instance.timur.stonecutter.top);
            Labels[index_slot].GetComponent<UI_Label>().SetTitle(UI_Buildings.instance.timur.stonecutter.title);
            Labels[index_slot].GetComponent<UI_Label>().SetLevel(Random.Range(0, 15));
        }

        
    }
   
}

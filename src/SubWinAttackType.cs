/*
 * Opens the attack-type sub window and inspects the selected world-map field's type and village
 * shield flag.
 */
using UnityEngine;

public class SubWinAttackType : UI_SubWindow {
    public override void Open()
    {
        base.Open();

        if (WorldMapHandler.Instance.GetSelectedField().fieldData.type == (int)Field.FieldType.Player && WorldMapHandler.Instance.GetSelectedField().fieldData.detail.village_shield)
        {
        }
        else if(WorldMapHandler.Instance.GetSelectedField().fieldData.type == (int)Field.FieldType.Player && WorldMapHandler.Instance.GetSelectedField().fieldData.detail.village_shield == false)
        {
        }
    }
}

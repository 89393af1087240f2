/*
 * A village-creation window that shows cost figures and submits a chosen name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SubWinCreateVillage : UI_SubWindow {

    public InputField txtVillageName;
    public Text[] txtRequirements;

    public void BuildNewVillage()
    {
        // An empty name is not sent, but the window still closes.
        if (txtVillageName.text != string.Empty)
        {
            VillageHandler.Instance.SetNewVillageName(txtVillageName.text);
        }

        SubWindowManager.Instance.CloseActiveWindow();
    }
    public void Init(List<int> req)
    {
        // Each requirement goes to the label at the same index; req must not be longer than
        // txtRequirements.
        for (int i = 0; i < req.Count; i++)
        {
            txtRequirements[i].text = req[i].ToString();
        }
    }
}

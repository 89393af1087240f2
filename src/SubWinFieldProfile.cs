/*
 * Worker panel for a resource field. Init shows the field's level, a resource icon and the worker
 * counts. SendWorker and BackWorker pass the typed count to ResourcesHandler and close the window
 * only when the input is a positive number.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinFieldProfile : UI_SubWindow
{
    public Text txtLevel, txtWorker, txtAvaible;
    public Sprite[] imgRes;
    public Image Icon, Bar;
    public InputField txtWorkerCount;

    private ResourcesHandler.ResourcesWorkerObject resWorker;
    private Field field;

    public void Init(ResourcesHandler.ResourcesWorkerObject resObj, Field fieldObj)
    {
        resWorker = resObj;
        field = fieldObj;

        txtLevel.text = "SEVİYE " + field.GetLevel().ToString();
        // The icon index is the field's type number minus one, so type 1 picks imgRes[0].
        Icon.sprite = imgRes[field.GetType() - 1];
        txtWorker.text = resWorker.working_workers.ToString();
        txtAvaible.text = resWorker.avaible.ToString();
        // The cast avoids integer division: 250 workers fill the bar to 0.25, and 1000 or more
        // fill it completely.
        Bar.fillAmount = (float)resWorker.working_workers / 1000;

    }

    public void SendWorker()
    {
        // Non-numeric input makes Convert.ToInt32 throw; zero or negative counts leave the window
        // open.
        if (txtWorkerCount.text != string.Empty && System.Convert.ToInt32(txtWorkerCount.text) > 0)
        {
            ResourcesHandler.Instance.SendWorkerToResources(txtWorkerCount.text);
            SubWindowManager.Instance.CloseActiveWindow();
        }
    }
    public void BackWorker()
    {
        if (txtWorkerCount.text != string.Empty && System.Convert.ToInt32(txtWorkerCount.text) > 0)
        {
            ResourcesHandler.Instance.TakeBackWorkerFromResources(txtWorkerCount.text);
            SubWindowManager.Instance.CloseActiveWindow();
        }
    }
}

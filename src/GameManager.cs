/*
 * When the app resumes after being backgrounded, refetches profile and building status if a user
 * is logged in.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public bool isPaused = false;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (!isPaused)
            {
                isPaused = true;
            }
        }   

        if (!pause)
        {
            if (isPaused)
            {
                // isPaused is set but never reset here, so every resume after the first pause
                // triggers a refresh.
                if (LoginHandler.Logged)
                {
                    ProfileHandler.Instance.GetProfileData();
                    BuildingHandler.Instance.GetStatusBuilding();
                }
            }
            
        }
    }

}
